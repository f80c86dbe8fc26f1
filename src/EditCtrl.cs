/*
 * Drives a Unity level editor over a BlockGrid. LevelLoad rebuilds the grid's directions, layers
 * and blocks from a LevelData whose per-cell arrays are flat. Update then turns held mouse buttons
 * into painting or erasing at the cell under the cursor. What is painted depends on editType,
 * which the last call to SetLayer, SetBlock or SetDirection chooses, along with the template info
 * that painting copies from. Direction cells also get DirectionHandler widgets, kept in
 * directionWidgets so they can be refreshed when a row's direction is painted.
 */
using UnityEngine;
using System.Collections.Generic;

using Data;

public class EditCtrl : MonoBehaviour {
	
	public Camera viewCamera; 
	public BlockGrid grid;

	public LevelData currentLevel;

	BlockInfo		currentBlockInfo;
	LayerInfo		currentLayerInfo;
	DirectionInfo	currentDirectionInfo;

	EditType		editType;

	/// <summary>
	/// Widgets are added in the same i-outer, j-inner order that GenerateDirection walks, which is
	/// the order the DIRECTION paint indexes into with i * Coordinate.width + y.
	/// </summary>
	List<DirectionHandler> directionWidgets = new List<DirectionHandler> ();

	/// <summary>
	/// This is checked every frame while a button is held, so dragging paints or erases each cell
	/// passed over. The left button wins when both are down.
	/// </summary>
	void Update(){		
		if (Input.GetKey (KeyCode.Mouse0)) {
			OnMouseLeftDrag (Input.mousePosition);
		} else if (Input.GetKey (KeyCode.Mouse1)) {
			OnMouseRightDrag (Input.mousePosition);
		}
	}

	/// <summary>
	/// Resets the grid first, then rebuilds directions, layers and blocks in that order from the
	/// given level, which is also kept in currentLevel.
	/// </summary>
	public void LevelLoad( LevelData _currentLevel )
	{
		currentLevel = _currentLevel;
		Init ();
		GenerateDirection ();
		GenerateLayer ();
		GenerateBlock ();
	}

	public void Init ()
	{
		grid.Init ();
	}


	/// <summary>
	/// Only cells with no layer are filled, each with a NanShape layer and a normal, random-colour,
	/// uncracked block. Cells that already have a layer are left as they are.
	/// </summary>
	public void InitFull(){

		for (int i = 0; i < Coordinate.width; i++)
		{
			for (int j = 0; j < Coordinate.height; j++)
			{
				if( grid.Layers[i, j] == null )
				{
					LayerInfo layerInfo = new LayerInfo();
					layerInfo.layerType = blockLayerType.NanShape;
					grid.CreateLayer (new Point (i, j), layerInfo, BlockSinkerDirection.NONE);


					BlockInfo blockInfo = new BlockInfo ();
					blockInfo.blockType = (int)BlockType.NORMAL;
					blockInfo.blockColor = (int)BlockColor.RANDOM;
					blockInfo.detailType = blockDetailType.Normal;
					blockInfo.blockLife = (int)blockLifeType.NoCrack;
					grid.CreateBlock (this.gameObject, new Point(i, j), blockInfo, null, true);
				}
			}
		}


	}

	/// <summary>
	/// Uses the same grid.Init call as Init, so deleting and the reset at the start of LevelLoad
	/// share one path.
	/// </summary>
	public void Delete()
	{
		grid.Init ();
	}


	/// <summary>
	/// Old widgets are destroyed before new ones are made, so a reload does not stack a second set
	/// over the first.
	/// </summary>
	void GenerateDirection (){

		for (int i = 0; i < directionWidgets.Count; i++)
		{
			GameObject.Destroy (directionWidgets [i].gameObject);
		}
		directionWidgets.Clear ();

		for (int i = 0; i < Coordinate.width; i++)
		{
			for (int j = 0; j < Coordinate.height; j++)
			{
				// Cells are stored flat at i * Coordinate.width + j, so with a width of 9, cell
				// (2, 3) reads entry 21. The grid receives the stored entry as is, even when it is
				// null.
				grid.CreateDirection (new Point (i, j),  currentLevel.directionInfo[i * Coordinate.width + j]);

				// The widget instead gets a None direction when the entry is null, so every cell
				// shows a widget.
				DirectionInfo info = null;
				if (currentLevel.directionInfo [i * Coordinate.width + j] == null )
				{
					info = new DirectionInfo ();
					info.directionType = (int)DirectionType.None;
				}
				else
				{
					info = currentLevel.directionInfo [i * Coordinate.width + j];
				}
				
				DirectionHandler direction = Widget.Create<DirectionHandler>();
				direction.transform.parent = this.transform;
				// The widget is placed over its cell, one unit back along z, and scaled by the
				// cell size.
				direction.transform.localPosition = Coordinate.PuzzleToWorld( new Point(i, j ) ) + Vector3.back * 1.0f;
				direction.name = "direction";
				direction.transform.localScale = Vector3.one * Coordinate.sizeX;

				direction.SetData (info);
				
				directionWidgets.Add (direction);
			}
		}
	}

	void GenerateLayer (){
		for( int i = 0; i < Coordinate.width; i++)
		{
			for (int j = 0; j < Coordinate.height ; j++)
			{
				grid.CreateLayer (new Point(i, j), currentLevel.layerInfo [i * Coordinate.width + j],BlockSinkerDirection.NONE);
			}
		}
	}

	void GenerateBlock()
	{
		for( int i = 0; i < Coordinate.width; i++)
		{
			for (int j = 0; j < Coordinate.height ; j++)
			{
				grid.CreateBlock(this.gameObject, new Point(i, j), currentLevel.blockInfo [i * Coordinate.width + j], null,true);
			}
		}
	}



	/// <summary>
	/// The screen point goes to world space through the camera, then into the grid's local space,
	/// then to a cell. Clicks outside 0..width-1 or 0..height-1 are ignored.
	/// </summary>
	void OnMouseLeftDrag(Vector3 mousePosition){
		Vector3 worldPoint = viewCamera.ScreenToWorldPoint (mousePosition);
		Vector3 gridPoint = grid.gameObject.transform.InverseTransformPoint (worldPoint);
		Point gridPos = Coordinate.WorldToPuzzle (gridPoint);

		if( gridPos.x < 0 || gridPos.x > Coordinate.width -1 ) return;
		if( gridPos.y < 0 || gridPos.y > Coordinate.height -1 ) return;

		if( editType == EditType.LAYER )
		{
			// Only layerType is taken from the template. A default normal block is added if the
			// cell has none, so a newly painted layer is not left without a block.
			LayerInfo layer = new LayerInfo ();
			layer.layerType = currentLayerInfo.layerType;
			grid.CreateLayer (gridPos, layer, BlockSinkerDirection.NONE);

			if( grid.Blocks[gridPos.x, gridPos.y] == null )
			{
				BlockInfo info = new BlockInfo ();
				info.blockType = (int)BlockType.NORMAL;
				info.blockColor = (int)BlockColor.RANDOM;
				info.detailType = blockDetailType.Normal;
				info.blockLife = (int)blockLifeType.NoCrack;
				grid.CreateBlock(this.gameObject, gridPos, info , null,true);
			}
		}
		else if( editType == EditType.BLOCK )
		{
						// A 2x2 spell is anchored at the clicked cell and spreads to x+1 and y+1:
						// the core goes at (x, y), and break pieces with life 0 go at (x+1, y),
						// (x+1, y+1) and (x, y+1).
						if ((currentBlockInfo.blockType == (int)BlockType.OBJECT)
			    && (currentBlockInfo.detailType == blockDetailType.ElementSpell_2x2)) {
								//2x2엔 스펠코어가 없어야한다.

								if ((grid.Blocks [gridPos.x, gridPos.y] != null) 
				    && (grid.Blocks [gridPos.x, gridPos.y].info.blockType == (int)BlockType.OBJECT)
				    && (grid.Blocks [gridPos.x, gridPos.y].info.detailType == blockDetailType.ElementSpell_2x2_Break)) {
										// Refusing a click on an existing break piece means
										// dragging across a spell just placed does not start
										// another spell from one of its pieces.
										return;
								}


								//기준점엔 스펠코어가 있다.
								BlockInfo spellCore = new BlockInfo ();
								spellCore.blockType = currentBlockInfo.blockType;
								spellCore.blockColor = currentBlockInfo.blockColor;
								spellCore.detailType = currentBlockInfo.detailType;
								spellCore.blockLife = currentBlockInfo.blockLife;
								grid.CreateBlock (this.gameObject, gridPos, spellCore, null, true);

								//다른곳에는 스펠블록이라는 디테일만 있는 블록을 생성한다.
								BlockInfo spellBlock1 = new BlockInfo ();
								spellBlock1.blockType = currentBlockInfo.blockType;
								spellBlock1.blockColor = currentBlockInfo.blockColor;
								spellBlock1.detailType = blockDetailType.ElementSpell_2x2_Break;
								spellBlock1.blockLife = 0;
								grid.CreateBlock (this.gameObject, new Point (gridPos.x + 1, gridPos.y), spellBlock1, null, true);
								
								
								BlockInfo spellBlock2 = new BlockInfo ();
								spellBlock2.blockType = currentBlockInfo.blockType;
								spellBlock2.blockColor = currentBlockInfo.blockColor;
								spellBlock2.detailType = blockDetailType.ElementSpell_2x2_Break;
								spellBlock2.blockLife = 0;
								grid.CreateBlock (this.gameObject, new Point (gridPos.x + 1, gridPos.y + 1), spellBlock2, null, true);
								
								
								BlockInfo spellBlock3 = new BlockInfo ();
								spellBlock3.blockType = currentBlockInfo.blockType;
								spellBlock3.blockColor = currentBlockInfo.blockColor;
								spellBlock3.detailType = blockDetailType.ElementSpell_2x2_Break;
								spellBlock3.blockLife = 0;
								grid.CreateBlock (this.gameObject, new Point (gridPos.x, gridPos.y + 1), spellBlock3, null, true);
				
						}
						else
						{
								// The four fields are copied into a new BlockInfo, so the grid is
								// not handed the shared template object.
								BlockInfo info = new BlockInfo ();
								info.blockType = currentBlockInfo.blockType;
								info.blockColor = currentBlockInfo.blockColor;
								info.detailType = currentBlockInfo.detailType;
								info.blockLife = currentBlockInfo.blockLife;
								grid.CreateBlock (this.gameObject, gridPos, info, null, true);
						}

		}
		else if( editType == EditType.DIRECTION )
		{
			DirectionInfo info = new DirectionInfo();
			info.directionType = currentDirectionInfo.directionType;

			// Painting a direction sets the whole row at gridPos.y, for every x, both in the grid
			// and in the matching widgets.
			for (int i = 0; i < Coordinate.width; i++)
			{
				grid.CreateDirection (new Point (i, gridPos.y), info);
				directionWidgets[i * Coordinate.width + gridPos.y].SetData( info );
			}


		}
	}

	void OnMouseRightDrag(Vector3 mousePosition){
		Vector3 worldPoint = viewCamera.ScreenToWorldPoint (mousePosition);
		Vector3 gridPoint = grid.gameObject.transform.InverseTransformPoint (worldPoint);
		Point gridPos = Coordinate.WorldToPuzzle (gridPoint);
		
		if( gridPos.x < 0 || gridPos.x > Coordinate.width -1 ) return;
		if( gridPos.y < 0 || gridPos.y > Coordinate.height -1 ) return;

		// Erasing a layer also removes its block. Erasing in block mode leaves the layer, and
		// direction mode erases nothing.
		if( editType == EditType.LAYER )
		{
			grid.LayerDestroy( gridPos );
			grid.BlockDestroy( gridPos );
		}
		else if( editType == EditType.BLOCK )
		{
			grid.BlockDestroy( gridPos );
		}
		else if( editType == EditType.DIRECTION )
		{
		}
	}

	/// <summary>
	/// Each setter switches editType and stores the template. The templates of the other modes stay
	/// set but are not read until their mode is chosen again.
	/// </summary>
	public void SetLayer( LayerInfo layerInfo ){
		editType = EditType.LAYER;
		currentLayerInfo = layerInfo;
	}

	public void SetBlock( BlockInfo blockInfo ){
		editType = EditType.BLOCK;
		currentBlockInfo = blockInfo;
	}

	public void SetDirection(DirectionInfo directionInfo )
	{
		editType = EditType.DIRECTION;
		currentDirectionInfo = directionInfo;
	}

}
