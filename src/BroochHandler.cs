/*
 * Shows the gems of a brooch mission block. SetData picks the 3-life or 4-life piece set and keeps
 * life + 1 slots, hiding every piece. SetColor maps a color to its slot through broochIndex and
 * lights it once, returning true only the first time. For life 3 the slots are red, yellow, green
 * and blue; PINK (index 4) exceeds life and returns false. IsFullColor is true once slots 0..life
 * are all marked. SetFullColor lights every slot without marking them.
 */
using System.Collections.Generic;
using UnityEngine;

public class BroochHandler : MonoBehaviour, IWidget, IHandlerBase
{
	public GameObject[] brooch3;
	public GameObject[] brooch4;
	
	public GameObject [] currentBrooch;
	bool [] isClear = new bool [6];
	int life;
	
	public static Dictionary<BlockColor, int> broochIndex = new Dictionary<BlockColor, int> {
		{ BlockColor.RED, 0 },
		{ BlockColor.YELLOW, 1 },
		{ BlockColor.GREEN, 2 },
		{ BlockColor.BLUE, 3 },
		{ BlockColor.PINK, 4 },
		{ BlockColor.ORANGE, 5 }
	};

	public void SetData(int _life) {
		life = _life;
		currentBrooch = new GameObject[life + 1];
		
		for (int i = 0; i <= life; i++)
		{
			if (life == 3)
			{
				currentBrooch[i] = brooch3 [i];
			}
			else if (life == 4)
			{
				currentBrooch[i] = brooch4 [i];
			}
			
			isClear [i] = false;
		}
		
		for (int i = 0; i < brooch3.Length; i++)
		{
			brooch3[i].SetActive (false);
		}
		
		for (int i = 0; i < brooch4.Length; i++)
		{
			brooch4[i].SetActive (false);
		}
		
		DoDataExchange ();
	}

	public void DoDataExchange ()
	{
	}
	
	public bool SetColor (BlockColor color)
	{
		if (broochIndex [color] > life)
		{
			return false;
		}
		
		
		if (currentBrooch [broochIndex [color]].activeSelf == false)
		{
			currentBrooch [broochIndex [color]].SetActive (true);
			isClear [broochIndex [color]] = true;
			
			return true;
		}
		
		return false;
	}
	
	public bool IsFullColor()
	{
		for (int i = 0; i <= life; i++)
		{
			if (isClear[i] == false)
			{
				return false;
			}
		}

		return true;
	}
	
	public void SetFullColor()
	{
		for (int i = 0; i < currentBrooch.Length; i++)
		{
			currentBrooch[i].SetActive(true);
		}
	}
}
