/*
 * Picks a static tutorial table and matches its entries to a stage by num equal to the stage
 * number plus one. TutorialInit clears the shown flag for that stage, and GetTutorials hands out
 * entries for one turn and marks them shown. The flags live on the shared static entries, so after
 * TutorialInit each entry comes back once.
 */
using UnityEngine;

public class TutorialInfo {
    public static void TutorialInit(int _num){
		TutorialInfo.Tutorial[] tutorials = TutorialA.tutorials;
		// Stage -2 always uses the daily table; otherwise the postfix chooses, and any postfix but
		// A, B or C keeps TutorialA.
		if(_num == -2){
			tutorials = TutorialDaily.tutorials;
		}else{
	        if(DataContainer<Data.Root>.GetPostfix ().Equals("A")){
				tutorials = TutorialA.tutorials;
	        }else if(DataContainer<Data.Root>.GetPostfix ().Equals("B")){
				tutorials = TutorialB.tutorials;
	        }else if(DataContainer<Data.Root>.GetPostfix ().Equals("C")){
				tutorials = TutorialC.tutorials;
	        }
		}

        // Stage numbers are offset by one, so stage -2 matches the daily entries with num -1;
        // every turn of that stage is reset.
        for(int i = 0; i < tutorials.Length; i++){
            if(tutorials[i].num == _num + 1){
                tutorials[i].isShow = false;
            }
        }
    }

    public static System.Collections.Generic.List<Tutorial> GetTutorials(int _num, int _turn){
		TutorialInfo.Tutorial[] tutorials =  TutorialA.tutorials;
		if(_num == -2){
			tutorials = TutorialDaily.tutorials;
		}else{
	        if(DataContainer<Data.Root>.GetPostfix ().Equals("A")){
				tutorials = TutorialA.tutorials;
	        }else if(DataContainer<Data.Root>.GetPostfix ().Equals("B")){
				tutorials = TutorialB.tutorials;
	        }else if(DataContainer<Data.Root>.GetPostfix ().Equals("C")){
				tutorials = TutorialC.tutorials;
	        }
		}
        
        System.Collections.Generic.List<Tutorial> tutorialsList = new System.Collections.Generic.List<Tutorial>();
        for(int i = 0; i < tutorials.Length; i++){
            // Requiring isShow false means a repeat call with the same stage and turn returns an
            // empty list until TutorialInit runs again.
            if(tutorials[i].num == _num + 1 && tutorials[i].turn == _turn && tutorials[i].isShow == false){
                tutorials[i].isShow = true;
                tutorialsList.Add(tutorials[i]);
            }
        }

        return tutorialsList;
    }

    public class Tutorial{
        /// <summary>
        /// isShow is not set here, so each entry starts unshown.
        /// </summary>
        public Tutorial(int _num, int _turn, string _message, bool _isFinger, TouchType _touchType, TutorialType _tutorialType, float _position, object _obj){
            num = _num;
            turn = _turn;
            message = _message;
            isFinger = _isFinger;
            touchType = _touchType;
            tutorialType = _tutorialType;
            position = _position;
            obj = _obj;
        }
        
        public int num;
        public int turn;
        public string message = string.Empty;
        public bool isFinger;
        public TouchType touchType;
        public TutorialType tutorialType;

        public float position;
        /// <summary>
        /// Untyped payload whose meaning depends on tutorialType; the daily entries pass a
        /// LayerInfo array.
        /// </summary>
        public object obj;
        public bool isShow;
    }
}
