/*
 * Holds a level's editable settings on a MonoBehaviour: touch count, star thresholds, colour
 * rates, four mission slots and a spawn list, with plain data classes for missions, spawns, star
 * counts and rates. Each public command raises its matching Action only when a handler is assigned
 * and otherwise does nothing, leaving the load, save and edit work to whoever subscribes.
 */
using UnityEngine;
using System.Collections.Generic;
public class MissionConditions
{
	public System.Int32 missionType;
	public System.Int32 type;
	public System.Int32 blockColor;
	public System.Int32 detailType;
	public System.Int32 missionCount;
	public System.Int32 blockLife;

	public MissionConditions(){
		missionType = 0;
		type = 0;
		blockColor = 0;
		detailType = 0;
		missionCount = 0;
		blockLife = 0;
	}
}

public class SpawnConditions
{
	public System.Int32 blockType;
	public System.Int32 detailType;
	public System.Int32 blockColor;
	public System.Int32 blockLife;
	public System.Int32 max;
	public System.Int32 min;
	public System.Int32 spawnCount;
	public System.Int32 interval;
	/// <summary>
	/// Both the field initializer and the constructor create a list, so cols starts empty, never
	/// null.
	/// </summary>
	public List<System.Int32> cols = new List<System.Int32>();

	public SpawnConditions(){
		blockType = 0;
		detailType = 0;
		blockColor = 0;
		blockLife = 0;
		max = 0;
		min = 0;
		spawnCount = 0;
		interval = 0;
		cols = new List<System.Int32>();
	}
}

[System.Serializable]
public class EditStarCount
{
	public int star1;
	public int star2;
	public int star3;
}

[System.Serializable]
public class EditRate
{
	/// <summary>
	/// Each colour defaults to 100, and Init restores these defaults by making a new EditRate.
	/// </summary>
	public int blue = 100;
	public int red = 100;
	public int pink = 100;
	public int yellow = 100;
	public int green = 100;
	public int orange = 100;
}


public class EditLevelConditions : MonoBehaviour {

	[HideInInspector]
	public int levelIndex;
	[HideInInspector]
	public int levelLength;
	
	public System.Int32 touch = 40;
	public EditStarCount starCount = new EditStarCount();
	public EditRate rate = new EditRate();
	public EditRate easyRate = new EditRate();
	
	/// <summary>
	/// There are always four mission slots, each pre-filled so no entry is null, and Init rebuilds
	/// the same four.
	/// </summary>
	public MissionConditions[] mission = new MissionConditions[4]{new MissionConditions(), new MissionConditions(), new MissionConditions(), new MissionConditions()};
	public List<SpawnConditions> spawn = new List<SpawnConditions>();

	[HideInInspector]
	public int magicpotType = 1;
	
	
	[HideInInspector]
	public int cobraType = 1;
	
	/// <summary>
	/// Handlers take the level index. OnChangeLevel gets two indices in the order they were passed
	/// to ChangeLevel.
	/// </summary>
	public System.Action<int> OnLevelLoad;
	public System.Action<int> OnDeleteLevel;
	public System.Action<int, int> OnChangeLevel;
	public System.Action<int> OnNew;
	public System.Action<int> OnAdd;
	public System.Action<int> OnSaveLevel;
	public System.Action OnAutoMission;
	public System.Action OnSplit;
	public System.Action OnMerge;
	

	public EditLevelConditions(){

	}

	/// <summary>
	/// Resets touch, stars, both rates, missions and spawns. levelIndex, levelLength, magicpotType
	/// and cobraType are left unchanged.
	/// </summary>
	public void Init(){
		touch = 40;
		starCount = new EditStarCount ();
		rate = new EditRate ();
		easyRate = new EditRate ();
		mission = new MissionConditions[4] { new MissionConditions (), new MissionConditions (), new MissionConditions (), new MissionConditions () };
		spawn = new List<SpawnConditions> ();
	}

	public void LoadLevel(int index){
		if (OnLevelLoad != null)
						OnLevelLoad (index);
	}

	public void ChangeLevel(int index, int index2){
		if (OnChangeLevel != null)
			OnChangeLevel(index, index2);
	}

	public void DeleteLevel(int index){
		if (OnDeleteLevel != null)
			OnDeleteLevel(index);
	}

	/// <summary>
	/// Settings are reset only when a handler exists, and before the handler runs, so the handler
	/// sees the defaults.
	/// </summary>
	public void New(int index){
		if( OnNew != null )
		{
			Init();
			OnNew(index);
		}
	}

	/// <summary>
	/// Works like New: reset first, then notify, and nothing at all without a handler.
	/// </summary>
	public void Add(int index){
		if( OnAdd != null )
		{
			Init();
			OnAdd(index);
		}
	}

	public void SaveLevel( int index ){
		if( OnSaveLevel != null )
			OnSaveLevel(index);
	}

	public void Split(){
		if (OnSplit != null) {
			OnSplit();
		}
	}

	public void Merge(){
		if (OnMerge != null) {
			OnMerge();
		}
	}

	public void AutoMission(){
		if( OnAutoMission != null )
			OnAutoMission();
	}



}
