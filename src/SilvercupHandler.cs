/*
 * Refreshes a row of cup objects from a life count set through SetData.
 */
using UnityEngine;

public class SilvercupHandler : MonoBehaviour, IWidget
{
    public GameObject[] cups;

    int life = 0;

    public void SetData(int _life)
    {
        life = _life;
        DoDataExchange();
    }
    
    public void DoDataExchange()
    {
        if( life < 9 ) BMSoundHelper.Play("silvercups", false, 1f);
        
        for( int i=0; i<cups.Length; i++ )
        {
            // The test is inclusive: life 2 shows cups 0, 1 and 2, and life -1 hides them all.
            if( life >= i )
            {
                cups[i].SetActive(true);
            }
            else
            {
                cups[i].SetActive(false);
            }
        }
    }
}
