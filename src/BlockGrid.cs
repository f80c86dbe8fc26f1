/*
 * Keeps the puzzle board as three grids indexed [x, y], holding layer tiles, blocks and fall
 * directions, and works out what a tap, an item or a booster clears, which obstacles a match hits,
 * where blocks fall and whether a move remains. Init sizes the grids from Coordinate, and
 * CreateLayer must fill a cell before CreateBlock will place a block there. Falling takes two
 * steps: SetMoveBlockPoint moves slots and movePoint, then SetBlock commits point. Scans skip
 * DESTROY blocks through IsExtantBlock, and type changes rewrite a handler's info and then reuse
 * that handler through CreateBlock or CreateLayer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A MonoBehaviour, so every layer and block object it creates can be parented under its transform.
/// </summary>
public class BlockGrid : MonoBehaviour
{
    /// <summary>
    /// Layer tile per cell, or null where the board has no cell. The first index is x in [0,
    /// Coordinate.width) and the second is y in [0, Coordinate.height). SetMovePoint,
    /// IsGameOverMap, CheckVaild and GetFinalSinker read a layer's info under an extant block
    /// without a null check, so any cell holding a block must also hold a layer.
    /// </summary>
    private LayerHandler[,] layers;
    /// <summary>
    /// Block in each cell, or null. During a fall the slot changes before the block's own point
    /// does, so until SetBlock runs, blocks[x, y].point can still name the cell the block came
    /// from.
    /// </summary>
    private BlockHandler[,] blocks;
    /// <summary>
    /// Fall direction per cell. Init sets every cell to DOWN and CreateDirection overrides single
    /// cells. DOWN blocks move toward y = 0 and UP blocks toward y = height - 1, as SetMovePoint
    /// shows.
    /// </summary>
    private DirectionType[,] directions;
    /// <summary>
    /// Sizes remembered from the last Init: rows holds Coordinate.width and cols holds
    /// Coordinate.height. Only Init's cleanup loop reads them, so it can walk the old arrays with
    /// their old bounds before those arrays are replaced.
    /// </summary>
    private int rows;
    private int cols;

    private float collisionRate = 0.59f;
    private int[] currentRate = new int[6];

    /// <summary>
    /// Blocks whose hint animation was last started, kept so StopHintAnimation can reach them
    /// later.
    /// </summary>
    private List<BlockHandler> currentHintBlocks = new List<BlockHandler>();

    /// <summary>
    /// Empties the board and reallocates the grids at the current Coordinate size. Cleanup must
    /// come first and use the previous rows and cols, because once they are reassigned a size
    /// change would make the loop index past the old arrays. On the first call rows and cols are
    /// still 0, so the loop body never runs and the not-yet-created arrays are never read.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < cols; j++)
            {
                if (layers[i, j] != null)
                {
                    LayerDestroy(new Point(i, j));
                }

                if (blocks[i, j] != null)
                {
                    BlockDestroy(new Point(i, j));
                }
            }
        }

        // The size is read only here. Later scans use Coordinate.width and Coordinate.height
        // directly, so a change to Coordinate without a fresh Init would make them disagree with
        // the array bounds.
        rows = Coordinate.width;
        cols = Coordinate.height;

        layers = new LayerHandler[rows, cols];
        blocks = new BlockHandler[rows, cols];
        directions = new DirectionType[rows, cols];

        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < cols; j++)
            {
                layers[i, j] = null;
                blocks[i, j] = null;
                // DOWN is the default fall direction for every cell; CreateDirection later
                // replaces it for cells that get explicit data.
                directions[i, j] = DirectionType.DOWN;
            }
        }

    }

    /// <summary>
    /// These properties hand out the live arrays, not copies, so any write by a caller changes the
    /// board that every method here reads.
    /// </summary>
    public LayerHandler[,] Layers
    {
        get
        {
            return layers;
        }
    }

    public BlockHandler[,] Blocks
    {
        get
        {
            return blocks;
        }
    }

    public DirectionType[,] Directions
    {
        get
        {
            return directions;
        }
    }

    /// <summary>
    /// A null _info resets the cell to DOWN. Otherwise the integer directionType is cast straight
    /// to DirectionType, with no range check.
    /// </summary>
    public void CreateDirection(Point _point, Data.DirectionInfo _info)
    {
        if (_info != null)
        {
            directions[_point.x, _point.y] = (DirectionType)_info.directionType;
        }
        else
        {
            directions[_point.x, _point.y] = DirectionType.DOWN;
        }
    }

    /// <summary>
    /// Places or refreshes the layer at _point. A NONE layer type returns at once and leaves any
    /// existing layer untouched. Only layerType is carried into a fresh LayerInfo, so no other
    /// field of _info reaches SetData. An existing layer is reused in place instead of gaining a
    /// second object; ChangeTrapLayer and ChangeDustLayer rely on this to re-skin a layer after
    /// editing its info.
    /// </summary>
    public void CreateLayer(Point _point, Data.LayerInfo _info, BlockSinkerDirection _sinkerDirection = BlockSinkerDirection.NONE)
    {
        if (_info.layerType == (int)LayerType.NONE)
        {
            return;
        }

        Data.LayerInfo info = new Data.LayerInfo();
        info.layerType = _info.layerType;

        if (layers[_point.x, _point.y] == null)
        {
            LayerHandler layer = Widget.Create<LayerHandler>();

            layer.transform.parent = this.transform;
            // The depth offset gives each cell its own z: each x step adds 0.001 along
            // Vector3.back and each y step adds 0.01. For (2, 3) the layer sits at PuzzleToWorld
            // plus (0, 0, -0.032).
            layer.transform.localPosition = Coordinate.PuzzleToWorld(_point) + Vector3.back * _point.x * 0.001f + Vector3.back * _point.y * 0.01f;
            layer.name = "layer";
            layer.transform.localScale = Vector3.one * Coordinate.sizeX;
            layer.SetData(info, _sinkerDirection);

            layers[_point.x, _point.y] = layer;
        }
        else
        {
            // Reuse path: the same handler has its transform and data set again, so references to
            // it already held in change lists or elsewhere stay valid.
            layers[_point.x, _point.y].transform.parent = this.transform;
            layers[_point.x, _point.y].transform.localPosition = Coordinate.PuzzleToWorld(_point) + Vector3.back * _point.x * 0.001f + Vector3.back * _point.y * 0.01f;
            layers[_point.x, _point.y].name = "layer";
            layers[_point.x, _point.y].transform.localScale = Vector3.one * Coordinate.sizeX;
            layers[_point.x, _point.y].SetData(info, _sinkerDirection);
        }
    }

    /// <summary>
    /// Places or refreshes the block at _point. Nothing happens unless the cell already has a layer
    /// whose type is not NONE, or when the block type is NONE, so layers must be created before
    /// blocks. The four info fields are copied into a fresh BlockInfo before SetData. Callers such
    /// as ChangeColRow edit a block's own info and pass it back in, so SetData receives a separate
    /// object carrying the new values.
    /// </summary>
    public void CreateBlock(GameObject _parent, Point _point, Data.BlockInfo _info, int[] _rate, bool _isEdit = false)
    {
        if (Layers[_point.x, _point.y] == null || Layers[_point.x, _point.y].info.layerType == (int)LayerType.NONE)
        {
            return;
        }

        if (_info.blockType == (int)BlockType.NONE)
        {
            return;
        }

        Data.BlockInfo info = new Data.BlockInfo();
        info.blockType = _info.blockType;
        info.blockColor = _info.blockColor;
        info.detailType = _info.detailType;
        info.blockLife = _info.blockLife;

        // Blocks sit 0.5 along Vector3.back from their cell position, plus 0.01 per row, and item
        // blocks move a further 3.0 back. For y = 4 a normal block is offset by (0, 0, -0.54) and
        // an item by (0, 0, -3.54). Unlike layers, x plays no part in a block's depth.
        Vector3 pos = Coordinate.PuzzleToWorld(_point) + Vector3.back * 0.5f + Vector3.back * _point.y * 0.01f;

        if (_info.blockType == (int)BlockType.ITEM)
        {
            pos += Vector3.back * 3.0f;
        }

        // Reuse path: the same BlockHandler is kept. That is how in-place type and colour changes
        // keep the handler that callers already hold in their lists.
        if (blocks[_point.x, _point.y] == null)
        {
            BlockHandler block = Widget.Create<BlockHandler>();

            block.transform.parent = this.transform;
            block.transform.localPosition = pos;
            block.name = "block";
            block.transform.localScale = Vector3.one * Coordinate.sizeX;
            block.SetData(_parent, _point, info, _rate, _isEdit);

            blocks[_point.x, _point.y] = block;
        }
        else
        {
            blocks[_point.x, _point.y].transform.parent = this.transform;
            blocks[_point.x, _point.y].transform.localPosition = pos;
            blocks[_point.x, _point.y].name = "block";
            blocks[_point.x, _point.y].transform.localScale = Vector3.one * Coordinate.sizeX;
            blocks[_point.x, _point.y].SetData(_parent, _point, info, _rate, _isEdit);
        }
    }

    /// <summary>
    /// Removes the block at point. The handler's own Destroy runs first, then its GameObject is
    /// destroyed and the slot is cleared. An empty slot returns quietly, so callers need no null
    /// check.
    /// </summary>
    public void BlockDestroy(Point point)
    {
        if (blocks[point.x, point.y] == null)
        {
            return;
        }

        blocks[point.x, point.y].Destroy();
        GameObject.Destroy(blocks[point.x, point.y].gameObject);
        blocks[point.x, point.y] = null;
    }

    /// <summary>
    /// Same teardown for layers. Once the slot is null, CreateBlock refuses blocks on this cell and
    /// most scans treat it as outside the board.
    /// </summary>
    public void LayerDestroy(Point point)
    {
        if (Layers[point.x, point.y] == null)
        {
            return;
        }

        Layers[point.x, point.y].Destroy();
        GameObject.Destroy(Layers[point.x, point.y].gameObject);
        Layers[point.x, point.y] = null;
    }

    /// <summary>
    /// Commits the target chosen by SetMovePoint by copying movePoint into point. Until this runs,
    /// the block already holds its new slot in blocks while point still names the old cell.
    /// SetMovePoint, the match searches and GetBlockTypePoints all read point.
    /// </summary>
    public void SetBlock(BlockHandler block)
    {
        block.point = block.movePoint;
    }

    /// <summary>
    /// Public entry to the combination flood fill; CombinationMatch holds the matching rule.
    /// </summary>
    public List<BlockHandler> GetCombinationMatchBlock(BlockHandler block)
    {
        return CombinationMatch(block);
    }

    public List<BlockHandler> GetNormalMatchBlock(BlockHandler block)
    {
        return NormalMatch(block);
    }

    /// <summary>
    /// Returns the obstacles and caged blocks touched from the side by a match; the list is empty
    /// when fewer than two blocks matched.
    /// </summary>
    public List<BlockHandler> GetMatchSide(List<BlockHandler> matchblocks)
    {
        return MatchSide(matchblocks);
    }

    /// <summary>
    /// Chooses the area an item block clears from its detailType. Every branch returns a list that
    /// starts with the item itself. A detailType outside the ten handled values returns an empty
    /// list, without even the item. The EXTENDCOLROW and EXTENDBOMB branches also turn matching
    /// blocks into new items as a side effect.
    /// </summary>
    public List<BlockHandler> GetItemMatchBlock(BlockHandler block)
    {
        List<BlockHandler> matchblocks = new List<BlockHandler>();

        if (block.info.detailType == (int)BlockItem.COL)
        {
            matchblocks = ColMatch(block);
        }
        else if (block.info.detailType == (int)BlockItem.ROW)
        {
            matchblocks = RowMatch(block);
        }
        else if (block.info.detailType == (int)BlockItem.BOMB)
        {
            matchblocks = BombMatch(block);
        }
        else if (block.info.detailType == (int)BlockItem.POP)
        {
            matchblocks = PopMatch(block);
        }
        else if (block.info.detailType == (int)BlockItem.COLROW)
        {
            matchblocks = ColrowMatch(block);
        }
        else if (block.info.detailType == (int)BlockItem.BIGCOLROW)
        {
            matchblocks = BigcolrowMatch(block);
        }
        else if (block.info.detailType == (int)BlockItem.BIGBOMB)
        {
            matchblocks = BigbombMatch(block);
        }
        else if (block.info.detailType == (int)BlockItem.EXTENDCOLROW)
        {
            matchblocks = ExtendcolrowMatch(block);
        }
        else if (block.info.detailType == (int)BlockItem.EXTENDBOMB)
        {
            matchblocks = ExtendbombMatch(block);
        }
        else if (block.info.detailType == (int)BlockItem.BIGPOP)
        {
            matchblocks = BigpopMatch(block);
        }

        return matchblocks;
    }

    /// <summary>
    /// Area cleared by a booster used on block. DRILL clears that block alone, and COL, ROW and POP
    /// reuse the item rules. SHUFFLE and any other value return an empty list, so nothing on the
    /// board is touched here.
    /// </summary>
    public List<BlockHandler> GetUseItemMatchBlock(BlockHandler block, UseItem useItem)
    {
        List<BlockHandler> matchblocks = new List<BlockHandler>();

        if (useItem == UseItem.DRILL) {
            matchblocks.Add(block);
        }
        else if (useItem == UseItem.COL)
        {
            matchblocks = ColMatch(block);
        }
        else if (useItem == UseItem.ROW)
        {
            matchblocks = RowMatch(block);
        }
        else if (useItem == UseItem.POP)
        {
            matchblocks = PopMatch(block);
        }
        else if (useItem == UseItem.SHUFFLE)
        {
        }

        return matchblocks;
    }

    /// <summary>
    /// Collects the connected group of item blocks around block and, unless isChangeState is false,
    /// turns block into the combined item that group forms. The search is a breadth-first flood
    /// fill over four-way neighbours: findblocks grows while the loop walks it, so each newly added
    /// item is expanded in turn. The starting block joins without any test, and duplicates are
    /// rejected by comparing GameObjects.
    /// </summary>
    public List<BlockHandler> GetItemCompose(BlockHandler block, bool isChangeState = true)
    {
        List<BlockHandler> findblocks = new List<BlockHandler>();

        findblocks.Add(block);

        List<BlockHandler> popblock = new List<BlockHandler>();
        List<BlockHandler> bombblock = new List<BlockHandler>();
        List<BlockHandler> colrowblock = new List<BlockHandler>();

        // Each visited item is also sorted by detailType into the pop, bomb or row/column bucket.
        // Other item kinds join the group but count toward none of the buckets.
        for (int i = 0; i < findblocks.Count; i++)
        {
            if (findblocks[i].info.detailType == (int)BlockItem.POP)
            {
                popblock.Add(findblocks[i]);
            }
            else if (findblocks[i].info.detailType == (int)BlockItem.BOMB)
            {
                bombblock.Add(findblocks[i]);
            }
            else if (findblocks[i].info.detailType == (int)BlockItem.ROW)
            {
                colrowblock.Add(findblocks[i]);
            }
            else if (findblocks[i].info.detailType == (int)BlockItem.COL)
            {
                colrowblock.Add(findblocks[i]);
            }

            List<Point> points = GetNeighborPoints(findblocks[i].point);

            for (int j = 0; j < points.Count; j++)
            {
                int col = points[j].x;
                int row = points[j].y;

                // A neighbour joins only if it is an extant ITEM block not yet collected, standing
                // on a layer that is not CAGE, CAGETRAP or TRAP_DUST; a null layer also excludes
                // it.
                if (IsExtantBlock(blocks[col, row]) && findblocks.FindIndex(item => item.gameObject == blocks[col, row].gameObject) < 0
                    && blocks[col, row].info.blockType == (int)BlockType.ITEM && layers[col, row] != null && layers[col, row].info.layerType != (int)LayerType.CAGE && layers[col, row].info.layerType != (int)LayerType.CAGETRAP && layers[col, row].info.layerType != (int)LayerType.TRAP_DUST)
                {
                    findblocks.Add(blocks[col, row]);
                }
            }
        }

        // Query mode, used by GetHintLists and SetBlockState: the group is returned and nothing on
        // block is changed.
        if (!isChangeState)
        {
            return findblocks;
        }

        // A lone item keeps its type. For larger groups the first matching rule wins, in this
        // order: two pops, pop with bomb, pop with row/column, two bombs, bomb with row/column,
        // two row/column items. Example: ROW, COL and BOMB give bomb 1 and row/column 2, so
        // BIGCOLROW is chosen before the COLROW rule is reached. A pair such as POP beside BIGBOMB
        // fills only the pop bucket once, matches no rule, and block stays as it is.
        if (findblocks.Count >= 2)
        {
            if (popblock.Count >= 2)
            {
                // Pop combinations take the colour of the first pop found, which is block itself
                // when block is a pop. Only info is rewritten here; this method never calls
                // CreateBlock.
                block.info.blockColor = popblock[0].info.blockColor;
                block.info.detailType = (int)BlockItem.BIGPOP;
            }
            else if (popblock.Count >= 1 && bombblock.Count >= 1)
            {
                block.info.blockColor = popblock[0].info.blockColor;
                block.info.detailType = (int)BlockItem.EXTENDBOMB;
            }
            else if (popblock.Count >= 1 && colrowblock.Count >= 1)
            {
                block.info.blockColor = popblock[0].info.blockColor;
                block.info.detailType = (int)BlockItem.EXTENDCOLROW;
            }
            else if (bombblock.Count >= 2)
            {
                block.info.detailType = (int)BlockItem.BIGBOMB;
            }
            else if (bombblock.Count >= 1 && colrowblock.Count >= 1)
            {
                block.info.detailType = (int)BlockItem.BIGCOLROW;
            }
            else if (colrowblock.Count >= 2)
            {
                block.info.detailType = (int)BlockItem.COLROW;
            }
        }

        return findblocks;
    }

    /// <summary>
    /// Flood fill from block over four-way neighbours whose blockType, detailType and blockLife all
    /// equal block's, standing on a layer other than CAGE, CAGETRAP or TRAP_DUST. Each candidate is
    /// compared with the starting block, not with the neighbour it was reached from; since equality
    /// is exact, every member shares the same three values. The starting block is included without
    /// any check.
    /// </summary>
    private List<BlockHandler> CombinationMatch(BlockHandler block)
    {
        List<BlockHandler> findblocks = new List<BlockHandler>();

        findblocks.Add(block);

        for (int i = 0; i < findblocks.Count; i++)
        {
            List<Point> points = GetNeighborPoints(findblocks[i].point);

            for (int j = 0; j < points.Count; j++)
            {
                int col = points[j].x;
                int row = points[j].y;

                if (IsExtantBlock(blocks[col, row]) && findblocks.FindIndex(item => item.gameObject == blocks[col, row].gameObject) < 0
                    && blocks[col, row].info.blockType == block.info.blockType && blocks[col, row].info.detailType == block.info.detailType && blocks[col, row].info.blockLife == block.info.blockLife
                    && layers[col, row] != null && layers[col, row].info.layerType != (int)LayerType.CAGE && layers[col, row].info.layerType != (int)LayerType.CAGETRAP && layers[col, row].info.layerType != (int)LayerType.TRAP_DUST)
                {
                    findblocks.Add(blocks[col, row]);
                }
            }
        }

        return findblocks;
    }

    /// <summary>
    /// Flood fill of the same-coloured group around block. A neighbour must be extant, share
    /// block's colour, pass IsVaildNormalTouchBlock and stand on a layer other than CAGE, CAGETRAP
    /// or TRAP_DUST. The result always begins with block, so a block with no matching neighbour
    /// yields a list of one, and callers treat Count &gt;= 2 as a real match.
    /// </summary>
    private List<BlockHandler> NormalMatch(BlockHandler block)
    {
        List<BlockHandler> findblocks = new List<BlockHandler>();

        findblocks.Add(block);

        for (int i = 0; i < findblocks.Count; i++)
        {
            List<Point> points = GetNeighborPoints(findblocks[i].point);

            for (int j = 0; j < points.Count; j++)
            {
                int col = points[j].x;
                int row = points[j].y;

                if (IsExtantBlock(blocks[col, row]) && findblocks.FindIndex(item => item.gameObject == blocks[col, row].gameObject) < 0
                    && blocks[col, row].info.blockColor == block.info.blockColor && IsVaildNormalTouchBlock(blocks[col, row].info) && layers[col, row] != null && layers[col, row].info.layerType != (int)LayerType.CAGE && layers[col, row].info.layerType != (int)LayerType.CAGETRAP && layers[col, row].info.layerType != (int)LayerType.TRAP_DUST)
                {
                    findblocks.Add(blocks[col, row]);
                }
            }
        }

        return findblocks;
    }

    /// <summary>
    /// Finds the blocks hit from the side by a match. Each four-way neighbour of each matched block
    /// goes through a chain of obstacle rules, and a match of fewer than two blocks returns an
    /// empty list. STONE2, STONE3, STONE4, BALLOON, BUTTERFLY, KEY, RUG, FLOWER, LAMPON and LEAVES1
    /// objects are taken whatever their colour. RAINBOW, BOX and PINECONE need the colour of the
    /// matched block next to them, and ONION needs that colour or NONE.
    /// </summary>
    private List<BlockHandler> MatchSide(List<BlockHandler> matchblocks)
    {
        List<BlockHandler> findblocks = new List<BlockHandler>();

        if (matchblocks.Count >= 2)
        {
            for (int i = 0; i < matchblocks.Count; i++)
            {
                List<Point> points = GetNeighborPoints(matchblocks[i].point);
              
                for (int j = 0; j < points.Count; j++)
                {
                    int col = points[j].x;
                    int row = points[j].y;

                    // Items next to a match are never hit from the side, and neither is anything
                    // on a CAGETRAP or TRAP_DUST layer; these skips run before the collected and
                    // cage-side tests.
                    if (IsExtantBlock(blocks[col, row]) && blocks[col, row].info.blockType == (int)BlockType.ITEM)
                    {
                        continue;
                    }

                    if (layers[col, row] != null && layers[col, row].info.layerType == (int)LayerType.CAGETRAP)
                    {
                        continue; 
                    }

                    if (layers[col, row] != null && layers[col, row].info.layerType == (int)LayerType.TRAP_DUST)
                    {
                        continue;
                    }

                    // A neighbour already collected through another matched block is not added
                    // twice, and caged objects of the kinds IsVaildMatchCageSide lists are
                    // shielded.
                    if (IsExtantBlock(blocks[col, row]) && findblocks.FindIndex(item => item.gameObject == blocks[col, row].gameObject) < 0
                        && IsVaildMatchCageSide(blocks[col, row], layers[col, row]))
                    {
                        if (blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.STONE3)
                        {
                            findblocks.Add(blocks[col, row]);
                        }
                        else if (blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.STONE4)
                        {
                            findblocks.Add(blocks[col, row]);
                        }
                        else if (blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.BALLOON)
                        {
                            findblocks.Add(blocks[col, row]);
                        }
                        else if (blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.BUTTERFLY)
                        {
                            findblocks.Add(blocks[col, row]);
                        }
                        else if (blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.KEY)
                        {
                            findblocks.Add(blocks[col, row]);
                        }
                        else if (blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.STONE2)
                        {
                            findblocks.Add(blocks[col, row]);
                        }
                        else if (blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.RAINBOW)
                        {
                            if (blocks[col, row].info.blockColor == matchblocks[i].info.blockColor)
                            {
                                findblocks.Add(blocks[col, row]);
                            }
                        }
                        else if (blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.BOX)
                        {
                            if (blocks[col, row].info.blockColor == matchblocks[i].info.blockColor)
                            {
                                findblocks.Add(blocks[col, row]);
                            }
                        }
                        else if (blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.RUG)
                        {
                            findblocks.Add(blocks[col, row]);
                        }
                        else if (layers[col, row] != null && layers[col, row].info.layerType == (int)LayerType.CAGE && blocks[col, row].info.blockColor == matchblocks[i].info.blockColor)
                        {
                            // Any other block on a CAGE layer is hit when it shares the colour of
                            // the adjacent matched block. This test comes after the object tests,
                            // so a caged STONE3 is taken through its own branch. Example: a red
                            // pair beside a caged red NORMAL block and a blue BOX returns the
                            // caged block but not the box.
                            findblocks.Add(blocks[col, row]);
                        }
                        else if (blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.FLOWER)
                        {
                            findblocks.Add(blocks[col, row]);
                        }
                        else if (blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.ONION)
                        {
                            if (blocks[col, row].info.blockColor == matchblocks[i].info.blockColor || blocks[col, row].info.blockColor == (int)BlockColor.NONE)
                            {
                                findblocks.Add(blocks[col, row]);

                                continue;
                            }
                        }
                        else if (blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.LAMPON)
                        {
                            findblocks.Add(blocks[col, row]);
                        }
                        else if (blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.PINECONE)
                        {
                            if (blocks[col, row].info.blockColor == matchblocks[i].info.blockColor)
                            {
                                findblocks.Add(blocks[col, row]);
                            }
                        }
                        else if (blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.LEAVES1)
                        {
                            findblocks.Add(blocks[col, row]);
                        }
                    }
                }
            }
        }

        return findblocks;
    }

    /// <summary>
    /// Decides whether a caged neighbour may be hit from the side. Only a CAGE layer can refuse:
    /// KEY, ONION, LAMPON, BALLOON, RAINBOW, STONE2, LAMP, RUG, BOX, PINECONE, LEAVES0 and LEAVES1
    /// objects in a cage return false. A block on any other layer type, or on no layer, returns
    /// true.
    /// </summary>
    private bool IsVaildMatchCageSide(BlockHandler block, LayerHandler layer)
    {
        if (layer != null && layer.info.layerType == (int)LayerType.CAGE)
        {
            if (block.info.blockType == (int)BlockType.OBJECT && block.info.detailType == (int)ObjectBlockType.KEY)
            {
                return false;
            }
            if (block.info.blockType == (int)BlockType.OBJECT && block.info.detailType == (int)ObjectBlockType.ONION)
            {
                return false;
            }
            if (block.info.blockType == (int)BlockType.OBJECT && block.info.detailType == (int)ObjectBlockType.LAMPON)
            {
                return false;
            }
            if (block.info.blockType == (int)BlockType.OBJECT && block.info.detailType == (int)ObjectBlockType.BALLOON)
            {
                return false;
            }
            if (block.info.blockType == (int)BlockType.OBJECT && block.info.detailType == (int)ObjectBlockType.RAINBOW)
            {
                return false;
            }
            if (block.info.blockType == (int)BlockType.OBJECT && block.info.detailType == (int)ObjectBlockType.STONE2)
            {
                return false;
            }
            if (block.info.blockType == (int)BlockType.OBJECT && block.info.detailType == (int)ObjectBlockType.LAMP)
            {
                return false;
            }
            if (block.info.blockType == (int)BlockType.OBJECT && block.info.detailType == (int)ObjectBlockType.RUG)
            {
                return false;
            }
            if (block.info.blockType == (int)BlockType.OBJECT && block.info.detailType == (int)ObjectBlockType.BOX)
            {
                return false;
            }
            if (block.info.blockType == (int)BlockType.OBJECT && block.info.detailType == (int)ObjectBlockType.PINECONE)
            {
                return false;
            }
            if (block.info.blockType == (int)BlockType.OBJECT && block.info.detailType == (int)ObjectBlockType.LEAVES0)
            {
                return false;
            }
            if (block.info.blockType == (int)BlockType.OBJECT && block.info.detailType == (int)ObjectBlockType.LEAVES1)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Whole column under the item: the item first, then every other extant block in column x, from
    /// y = 0 upward, that IsVaildItemCrushBlock accepts.
    /// </summary>
    private List<BlockHandler> ColMatch(BlockHandler block)
    {
        List<BlockHandler> matchblocks = new List<BlockHandler>();

        matchblocks.Add(block);

        for (int i = 0; i < Coordinate.height; i++)
        {
            // IsExtantBlock must come before IsVaildItemCrushBlock, which reads the block's info
            // without a null check on cells that are not caged.
            if (IsExtantBlock(blocks[block.point.x, i]) && block != blocks[block.point.x, i] && IsVaildItemCrushBlock(new Point(block.point.x, i)))
            {
                matchblocks.Add(blocks[block.point.x, i]);
            }
        }

        return matchblocks;
    }

    /// <summary>
    /// Whole row at the item's y, with the same filters and order of tests as ColMatch.
    /// </summary>
    private List<BlockHandler> RowMatch(BlockHandler block)
    {
        List<BlockHandler> matchblocks = new List<BlockHandler>();

        matchblocks.Add(block);

        for (int i = 0; i < Coordinate.width; i++)
        {
            if (IsExtantBlock(blocks[i, block.point.y]) && block != blocks[i, block.point.y] && IsVaildItemCrushBlock(new Point(i, block.point.y)))
            {
                matchblocks.Add(blocks[i, block.point.y]);
            }
        }

        return matchblocks;
    }

    /// <summary>
    /// 3 by 3 square centred on the item, clipped to the board. At (0, 0) only x and y in 0..1
    /// survive, so at most three other blocks join.
    /// </summary>
    private List<BlockHandler> BombMatch(BlockHandler block)
    {
        List<BlockHandler> matchblocks = new List<BlockHandler>();

        matchblocks.Add(block);

        int col = block.point.x;
        int row = block.point.y;

        for (int i = -1; i <= 1; i++)
        {
            for (int j = -1; j <= 1; j++)
            {
                if ((col + i) >= 0 && (col + i) < Coordinate.width && (row + j) >= 0 && (row + j) < Coordinate.height && IsExtantBlock(blocks[col + i, row + j]) && block != blocks[col + i, row + j] && IsVaildItemCrushBlock(new Point(col + i, row + j)))
                {
                    matchblocks.Add(blocks[col + i, row + j]);
                }
            }
        }

        return matchblocks;
    }

    /// <summary>
    /// Every extant block with the item's colour whose type is NORMAL or FANCY, or an OBJECT of RAT
    /// or LAMP detail, provided IsVaildItemCrushBlock allows it. The item's own colour picks the
    /// targets; GetPopTargetBlockLists applies the same rule to a colour passed in.
    /// </summary>
    private List<BlockHandler> PopMatch(BlockHandler block)
    {
        List<BlockHandler> matchblocks = new List<BlockHandler>();

        matchblocks.Add(block);

        for (int i = 0; i < Coordinate.width; i++)
        {
            for (int j = 0; j < Coordinate.height; j++)
            {
                if (IsExtantBlock(blocks[i, j]) && block != blocks[i, j] && block.info.blockColor == blocks[i, j].info.blockColor)
                {
                    // && binds tighter than ||, so the bracketed part reads as (OBJECT and RAT) or
                    // (OBJECT and LAMP).
                    if (blocks[i, j].info.blockType == (int)BlockType.NORMAL || blocks[i, j].info.blockType == (int)BlockType.FANCY ||
                        (blocks[i, j].info.blockType == (int)BlockType.OBJECT && 
                            blocks[i, j].info.detailType == (int)ObjectBlockType.RAT || 
                            blocks[i, j].info.blockType == (int)BlockType.OBJECT && 
                            blocks[i, j].info.detailType == (int)ObjectBlockType.LAMP))
                    {
                        if (IsVaildItemCrushBlock(new Point(i, j)))
                        {
                            matchblocks.Add(blocks[i, j]);
                        }
                    }
                }
            }
        }

        return matchblocks;
    }

    /// <summary>
    /// Column plus row through the item. The two lines cross only at the item's own cell, which
    /// both loops skip, so no block is added twice even without a Contains check.
    /// </summary>
    private List<BlockHandler> ColrowMatch(BlockHandler block)
    {
        List<BlockHandler> matchblocks = new List<BlockHandler>();

        matchblocks.Add(block);

        for (int i = 0; i < Coordinate.height; i++)
        {
            if (IsExtantBlock(blocks[block.point.x, i]) && block != blocks[block.point.x, i] && IsVaildItemCrushBlock(new Point(block.point.x, i)))
            {
                matchblocks.Add(blocks[block.point.x, i]);
            }
        }

        for (int i = 0; i < Coordinate.width; i++)
        {
            if (IsExtantBlock(blocks[i, block.point.y]) && block != blocks[i, block.point.y] && IsVaildItemCrushBlock(new Point(i, block.point.y)))
            {
                matchblocks.Add(blocks[i, block.point.y]);
            }
        }

        return matchblocks;
    }

    /// <summary>
    /// Three columns (x - 1 to x + 1) and three rows (y - 1 to y + 1), each clipped to the board.
    /// For an item at (4, 4) columns 3, 4, 5 and rows 3, 4, 5 are swept. At (0, 0), column -1 and
    /// row -1 fail the bounds tests and are skipped.
    /// </summary>
    private List<BlockHandler> BigcolrowMatch(BlockHandler block)
    {
        List<BlockHandler> matchblocks = new List<BlockHandler>();

        matchblocks.Add(block);

        for (int i = -1; i <= 1; i++)
        {
            for (int j = 0; j < Coordinate.height; j++)
            {
                // The column and row bands overlap in a 3 by 3 patch around the item, so Contains
                // keeps each block there once.
                if (block.point.x + i >= 0 && block.point.x + i < Coordinate.width && IsExtantBlock(blocks[block.point.x + i, j]) && block != blocks[block.point.x + i, j] && !matchblocks.Contains(blocks[block.point.x + i, j]) && IsVaildItemCrushBlock(new Point(block.point.x + i, j)))
                {
                    matchblocks.Add(blocks[block.point.x + i, j]);
                }
            }

            for (int j = 0; j < Coordinate.width; j++)
            {
                if (block.point.y + i >= 0 && block.point.y + i < Coordinate.height && IsExtantBlock(blocks[j, block.point.y + i]) && block != blocks[j, block.point.y + i] && !matchblocks.Contains(blocks[j, block.point.y + i]) && IsVaildItemCrushBlock(new Point(j, block.point.y + i)))
                {
                    matchblocks.Add(blocks[j, block.point.y + i]);
                }
            }
        }

        return matchblocks;
    }

    /// <summary>
    /// 5 by 5 square around the item, clipped like BombMatch. An item in a corner reaches only a 3
    /// by 3 patch, so at most eight other blocks join.
    /// </summary>
    private List<BlockHandler> BigbombMatch(BlockHandler block)
    {
        List<BlockHandler> matchblocks = new List<BlockHandler>();

        matchblocks.Add(block);

        int col = block.point.x;
        int row = block.point.y;

        for (int i = -2; i <= 2; i++)
        {
            for (int j = -2; j <= 2; j++)
            {
                if ((col + i) >= 0 && (col + i) < Coordinate.width && (row + j) >= 0 && (row + j) < Coordinate.height && IsExtantBlock(blocks[col + i, row + j]) && block != blocks[col + i, row + j] && IsVaildItemCrushBlock(new Point(col + i, row + j)))
                {
                    matchblocks.Add(blocks[col + i, row + j]);
                }
            }
        }

        return matchblocks;
    }

    /// <summary>
    /// Turns every crushable same-coloured NORMAL, FANCY, RAT or LAMP block on the board into a
    /// line item and returns them together with the source item. The selection is the same as
    /// PopMatch. Unlike most routines here it changes the board, so calling it just to inspect the
    /// result still converts the blocks.
    /// </summary>
    private List<BlockHandler> ExtendcolrowMatch(BlockHandler block)
    {
        List<BlockHandler> matchblocks = new List<BlockHandler>();

        matchblocks.Add(block);

        for (int i = 0; i < Coordinate.width; i++)
        {
            for (int j = 0; j < Coordinate.height; j++)
            {
                if (IsExtantBlock(blocks[i, j]) && block != blocks[i, j] && block.info.blockColor == blocks[i, j].info.blockColor)
                {
                    if (blocks[i, j].info.blockType == (int)BlockType.NORMAL || blocks[i, j].info.blockType == (int)BlockType.FANCY ||
                        (blocks[i, j].info.blockType == (int)BlockType.OBJECT &&
                         blocks[i, j].info.detailType == (int)ObjectBlockType.RAT ||
                         blocks[i, j].info.blockType == (int)BlockType.OBJECT &&
                         blocks[i, j].info.detailType == (int)ObjectBlockType.LAMP))
                    {
                        if (IsVaildItemCrushBlock(new Point(i, j)))
                        {
                            blocks[i, j].info.blockType = (int)BlockType.ITEM;
                            // Random.Range with int bounds excludes the upper bound, so it returns
                            // 0 or 1 and each block becomes COL or ROW on its own draw. info is
                            // edited first and then passed to CreateBlock, which copies it and
                            // re-skins the same handler in place.
                            blocks[i, j].info.detailType = UnityEngine.Random.Range(0, 2) == 0 ? (int)BlockItem.COL : (int)BlockItem.ROW;

                            CreateBlock(blocks[i, j].parent, blocks[i, j].point, blocks[i, j].info, blocks[i, j].rate);

                            matchblocks.Add(blocks[i, j]);
                        }
                    }
                }
            }
        }

        return matchblocks;
    }

    /// <summary>
    /// Same selection and in-place conversion as ExtendcolrowMatch, but every chosen block becomes
    /// a BOMB item.
    /// </summary>
    private List<BlockHandler> ExtendbombMatch(BlockHandler block)
    {
        List<BlockHandler> matchblocks = new List<BlockHandler>();

        matchblocks.Add(block);

        for (int i = 0; i < Coordinate.width; i++)
        {
            for (int j = 0; j < Coordinate.height; j++)
            {
                if (IsExtantBlock(blocks[i, j]) && block != blocks[i, j] && block.info.blockColor == blocks[i, j].info.blockColor)
                {
                    if (blocks[i, j].info.blockType == (int)BlockType.NORMAL || blocks[i, j].info.blockType == (int)BlockType.FANCY ||
                        (blocks[i, j].info.blockType == (int)BlockType.OBJECT &&
                         blocks[i, j].info.detailType == (int)ObjectBlockType.RAT ||
                         blocks[i, j].info.blockType == (int)BlockType.OBJECT &&
                         blocks[i, j].info.detailType == (int)ObjectBlockType.LAMP))
                    {
                        if (IsVaildItemCrushBlock(new Point(i, j)))
                        {
                            blocks[i, j].info.blockType = (int)BlockType.ITEM;
                            blocks[i, j].info.detailType = (int)BlockItem.BOMB;

                            CreateBlock(blocks[i, j].parent, blocks[i, j].point, blocks[i, j].info, blocks[i, j].rate);

                            matchblocks.Add(blocks[i, j]);
                        }
                    }
                }
            }
        }

        return matchblocks;
    }

    /// <summary>
    /// Every extant block on the board that IsVaildItemCrushBlock accepts, whatever its colour or
    /// type.
    /// </summary>
    private List<BlockHandler> BigpopMatch(BlockHandler block)
    {
        List<BlockHandler> matchblocks = new List<BlockHandler>();

        matchblocks.Add(block);
        
        for (int i = 0; i < Coordinate.width; i++)
        {
            for (int j = 0; j < Coordinate.height; j++)
            {
                if (IsExtantBlock(blocks[i, j]) && block != blocks[i, j] && IsVaildItemCrushBlock(new Point(i, j)))
                {
                    matchblocks.Add(blocks[i, j]);
                }
            }
        }

        return matchblocks;
    }

    /// <summary>
    /// Whether an item blast may take the block at point. Order matters: a CAGE layer returns true
    /// before any block test, so caged blocks of every type, sinkers included, are hit. CAGETRAP
    /// and TRAP_DUST refuse next. After that the block is read without a null check, so callers
    /// must already have confirmed one is there.
    /// </summary>
    bool IsVaildItemCrushBlock(Point point)
    {
        int col = point.x;
        int row = point.y;

        if (layers[col, row] != null && layers[col, row].info.layerType == (int)LayerType.CAGE)
        {
            return true;
        }

        if (layers[col, row] != null && layers[col, row].info.layerType == (int)LayerType.CAGETRAP)
        {
            return false;
        }

        if (layers[col, row] != null && layers[col, row].info.layerType == (int)LayerType.TRAP_DUST)
        {
            return false;
        }

        // Sinkers, ONION objects with life above 0, RUG, LEAVES0 and CAKE objects are refused. An
        // ONION at life 0 or below can be crushed.
        if (blocks[col, row].info.blockType == (int)BlockType.SINKER)
        {
            return false;
        }
        
        if (blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.ONION && blocks[col, row].info.blockLife > 0)
        {
            return false;
        }

        if (blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.RUG)
        {
            return false;
        }

        if (blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.LEAVES0)
        {
            return false;
        }

        if (blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.CAKE)
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// Collects sinker blocks that stand at the end cell of their column. downRow is the lowest y
    /// with a layer and upRow the highest. A sinker on its end cell is left out when that cell has
    /// a CAGE layer.
    /// </summary>
    public List<BlockHandler> GetFinalSinker()
    {
        List<BlockHandler> findblocks = new List<BlockHandler>();
 
        for (int col = 0; col < Coordinate.width; col++)
        {
            int downRow = GetFinalY(col, DirectionType.DOWN);
            int upRow = GetFinalY(col, DirectionType.UP);

            // A sinker of ONION, BLOCK, SAND or BALLOON detail on downRow counts, and continue
            // then skips the upRow test, so at most one sinker per column is returned. Otherwise a
            // BALLOON_U, BUCKET_DUST, CAKE or BUCKET_FIRE sinker on upRow counts.
            if (IsExtantBlock(blocks[col, downRow]) && blocks[col, downRow].info.blockType == (int)BlockType.SINKER)
            {
                if (blocks[col, downRow].info.detailType == (int)BlockSinkerType.ONION || blocks[col, downRow].info.detailType == (int)BlockSinkerType.BLOCK || blocks[col, downRow].info.detailType == (int)BlockSinkerType.SAND || blocks[col, downRow].info.detailType == (int)BlockSinkerType.BALLOON)
                {
                    if (Layers[col, downRow].info.layerType != (int)LayerType.CAGE)
                    {
                        findblocks.Add(blocks[col, downRow]);

                        continue;
                    }
                }
            }

            if (IsExtantBlock(blocks[col, upRow]) && blocks[col, upRow].info.blockType == (int)BlockType.SINKER)
            {
                if (blocks[col, upRow].info.detailType == (int)BlockSinkerType.BALLOON_U || blocks[col, upRow].info.detailType == (int)BlockSinkerType.BUCKET_DUST || blocks[col, upRow].info.detailType == (int)BlockSinkerType.CAKE || blocks[col, upRow].info.detailType == (int)BlockSinkerType.BUCKET_FIRE)
                {
                    if (Layers[col, upRow].info.layerType != (int)LayerType.CAGE)
                    {
                        findblocks.Add(blocks[col, upRow]);
                    }
                }
            }
        }

        return findblocks;
    }

    /// <summary>
    /// Scans column x from y = 0 for DOWN, or from the top for UP, and returns the first cell with
    /// a layer. Example: layers at y = 2..7 give 2 for DOWN and 7 for UP. A column with no layer at
    /// all returns 0 in either direction.
    /// </summary>
    private int GetFinalY(int x, DirectionType type)
    {
        if (type == DirectionType.DOWN)
        {
            for (int y = 0; y < Coordinate.height; y++)
            {
                if (layers[x, y] != null)
                {
                    return y;
                }
            }
        }
        else
        {
            for (int y = Coordinate.height - 1; y >= 0; y--)
            {
                if (layers[x, y] != null)
                {
                    return y;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Works in two passes: first every BUTTERFLY object whose action is ACTION, then the distinct
    /// NORMAL blocks four-way adjacent to any of them. Layer types are not consulted, so NORMAL
    /// neighbours on any layer are included.
    /// </summary>
    public List<BlockHandler> GetIceNeighbor()
    {
        List<BlockHandler> blockList = new List<BlockHandler>();

        for (int col = 0; col < Coordinate.width; col++)
        {
            for (int row = 0; row < Coordinate.height; row++)
            {
                if (IsExtantBlock(blocks[col, row]) && blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.BUTTERFLY && blocks[col, row].action == BlockAction.ACTION)
                {
                    blockList.Add(blocks[col, row]);
                }
            }
        }

        List<BlockHandler> iceblock = new List<BlockHandler>();

        for (int i = 0; i < blockList.Count; i++)
        {
            List<Point> points = GetNeighborPoints(blockList[i].point);

            for (int j = 0; j < points.Count; j++)
            {
                int col = points[j].x;
                int row = points[j].y;

                // Blocks next to two butterflies are kept once, through the GameObject comparison.
                if (IsExtantBlock(blocks[col, row]) && iceblock.FindIndex(item => item.gameObject == blocks[col, row].gameObject) < 0
                    && blocks[col, row].info.blockType == (int)BlockType.NORMAL)
                {
                    iceblock.Add(blocks[col, row]);
                }
            }

        }

        return iceblock;
    }

    /// <summary>
    /// Every extant OBJECT block of RAT detail whose action is ACTION, scanned column by column
    /// from x = 0, y = 0.
    /// </summary>
    public List<BlockHandler> GetChameleon()
    {
        List<BlockHandler> chameleon = new List<BlockHandler>();

        for (int col = 0; col < Coordinate.width; col++)
        {
            for (int row = 0; row < Coordinate.height; row++)
            {
                if (IsExtantBlock(blocks[col, row]) && blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.RAT && blocks[col, row].action == BlockAction.ACTION)
                {
                    chameleon.Add(blocks[col, row]);
                }
            }
        }

        return chameleon;
    }

    /// <summary>
    /// Every extant OBJECT block of CAKE detail whose action is ACTION.
    /// </summary>
    public List<BlockHandler> GetCobra()
    {
        List<BlockHandler> cobras = new List<BlockHandler>();
        
        for (int col = 0; col < Coordinate.width; col++)
        {
            for (int row = 0; row < Coordinate.height; row++)
            {
                if (IsExtantBlock(blocks[col, row]) && blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.CAKE && blocks[col, row].action == BlockAction.ACTION)
                {
                    cobras.Add(blocks[col, row]);
                }
            }
        }
        
        return cobras;
    }

    /// <summary>
    /// Every extant OBJECT block of LAMP detail whose action is ACTION; IsTimebombZero tests the
    /// same kind by life instead.
    /// </summary>
    public List<BlockHandler> GetTimebomb()
    {
        List<BlockHandler> timebomb = new List<BlockHandler>();

        for (int col = 0; col < Coordinate.width; col++)
        {
            for (int row = 0; row < Coordinate.height; row++)
            {
                if (IsExtantBlock(blocks[col, row]) && blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.LAMP && blocks[col, row].action == BlockAction.ACTION)
                {
                    timebomb.Add(blocks[col, row]);
                }
            }
        }

        return timebomb;
    }

    /// <summary>
    /// Every extant NORMAL block whose action is ACTION, whatever its layer.
    /// </summary>
    public List<BlockHandler> GetNormalBlock()
    {
        List<BlockHandler> normalblock = new List<BlockHandler>();

        for (int col = 0; col < Coordinate.width; col++)
        {
            for (int row = 0; row < Coordinate.height; row++)
            {
                if (IsExtantBlock(blocks[col, row]) && blocks[col, row].info.blockType == (int)BlockType.NORMAL &&  blocks[col, row].action == BlockAction.ACTION)
                {
                    normalblock.Add(blocks[col, row]);
                }
            }
        }

        return normalblock;
    }

    /// <summary>
    /// Counts extant blocks whose blockType and detailType both equal info's. Colour and life are
    /// ignored, so two ONION objects of different colours both count.
    /// </summary>
    public int GetBlockTypeCount(Data.BlockInfo info)
    {
        int count = 0;

        for (int col = 0; col < Coordinate.width; col++)
        {
            for (int row = 0; row < Coordinate.height; row++)
            {
                if (IsExtantBlock(blocks[col, row]) && blocks[col, row].info.blockType == info.blockType && blocks[col, row].info.detailType == info.detailType)
                {
                    ++count;
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Same filter as GetBlockTypeCount, but it returns each block's own point field. Between
    /// SetMovePoint and SetBlock that is the block's old cell, not the slot it now occupies.
    /// </summary>
    public List<Point> GetBlockTypePoints(Data.BlockInfo info)
    {
        List<Point> blockPoints = new List<Point>();

        for (int col = 0; col < Coordinate.width; col++)
        {
            for (int row = 0; row < Coordinate.height; row++)
            {
                if (IsExtantBlock(blocks[col, row]) && blocks[col, row].info.blockType == info.blockType && blocks[col, row].info.detailType == info.detailType)
                {
                    blockPoints.Add(blocks[col, row].point);
                }
            }
        }


        return blockPoints;
    }

    /// <summary>
    /// Array positions of every layer whose type equals info.layerType; other fields of info are
    /// ignored.
    /// </summary>
    public List<Point> GetLayerTypePoints(Data.LayerInfo info)
    {
        List<Point> layerPoints = new List<Point>();

        for (int col = 0; col < Coordinate.width; col++)
        {
            for (int row = 0; row < Coordinate.height; row++)
            {
                if (layers[col, row] != null && layers[col, row].info.layerType == info.layerType)
                {
                    layerPoints.Add(new Point(col, row));
                }
            }
        }
        
        return layerPoints;
    }

    /// <summary>
    /// Blocks that a pop of info's colour would clear: the same type and crush filters as PopMatch,
    /// but with no source block excluded, so every block of that colour that passes is included.
    /// </summary>
    public List<BlockHandler> GetPopTargetBlockLists(Data.BlockInfo info)
	{
		List<BlockHandler> popTargetList = new List<BlockHandler>();

        for (int col = 0; col < Coordinate.width; col++)
        {
            for (int row = 0; row < Coordinate.height; row++)
            {
                if (IsExtantBlock(blocks[col, row]) && info.blockColor == blocks[col, row].info.blockColor)
                {
                    if (blocks[col, row].info.blockType == (int)BlockType.NORMAL || blocks[col, row].info.blockType == (int)BlockType.FANCY ||
                        (blocks[col, row].info.blockType == (int)BlockType.OBJECT &&
                         blocks[col, row].info.detailType == (int)ObjectBlockType.RAT ||
                         blocks[col, row].info.blockType == (int)BlockType.OBJECT &&
                         blocks[col, row].info.detailType == (int)ObjectBlockType.LAMP))
                    {
                        if (IsVaildItemCrushBlock(new Point(col, row)))
                        {
                            popTargetList.Add(blocks[col, row]);
                        }
                    }
                }
            }
        }

        return popTargetList;
	}

    /// <summary>
    /// True as soon as any extant LAMP object has life 0 or below, whatever its action state. False
    /// when none does, including on a board without LAMP objects.
    /// </summary>
    public bool IsTimebombZero()
    {
        for (int col = 0; col < Coordinate.width; col++)
        {
            for (int row = 0; row < Coordinate.height; row++)
            {
                if (IsExtantBlock(blocks[col, row]) && blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.LAMP && blocks[col, row].info.blockLife <= 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Up to four orthogonal neighbours, in the order x - 1, x + 1, y - 1, y + 1, with any outside
    /// the board dropped: a corner gets two and an edge cell three. Layers and blocks are not
    /// checked here; every caller does that itself.
    /// </summary>
    private List<Point> GetNeighborPoints(Point point)
    {
        List<Point> neighbors = new List<Point>();

        if (point.x > 0)
        {
            neighbors.Add(new Point(point.x - 1, point.y));
        }

        if (point.x < Coordinate.width - 1)
        {
            neighbors.Add(new Point(point.x + 1, point.y));
        }

        if (point.y > 0)
        {
            neighbors.Add(new Point(point.x, point.y - 1));
        }

        if ( point.y < Coordinate.height - 1)
        {
            neighbors.Add(new Point(point.x, point.y + 1));
        }

        return neighbors;
    }

    /// <summary>
    /// Plans one round of falling for the whole board, column by column. DOWN cells are visited
    /// from y = 0 upward and UP cells from the top down, so the block nearest a column's end
    /// settles first. This order is required because SetMovePoint does not stop at ordinary blocks:
    /// in reverse order an upper block could slide past a lower one into a gap beneath it. A moved
    /// block always lands on a cell the loop has already passed, so no block is planned twice.
    /// </summary>
    public void SetMoveBlockPoint()
    {
        for (int i = 0; i < Coordinate.width; i++)
        {
            for (int j = 0; j < Coordinate.height; j++)
            {
                if (IsExtantBlock(blocks[i, j]) && directions[i, j] == DirectionType.DOWN)
                {
                    SetMovePoint(blocks[i, j]);
                }
            }

            // UP cells get their own pass in the opposite direction. DOWN blocks stop at any cell
            // whose direction differs, so the first pass never moves a block into an UP cell.
            for (int j = Coordinate.height - 1; j >= 0; j--)
            {
                if (IsExtantBlock(blocks[i, j]) && directions[i, j] == DirectionType.UP)
                {
                    SetMovePoint(blocks[i, j]);
                }
            }
        }
    }

    /// <summary>
    /// Slides one block as far as it can in its cell's direction, updating the blocks grid and
    /// movePoint as it goes. Only slots and movePoint change; SetBlock must follow to update point.
    /// </summary>
    public void SetMovePoint(BlockHandler block)
    {
        
        // && binds tighter than ||, so this reads as (OBJECT and fixed) or a CAGE layer; such
        // blocks never move. The layer is read without a null check, so the block must stand on
        // one.
        if (block.info.blockType == (int)BlockType.OBJECT && IsFixedBlock(block) || Layers[block.point.x, block.point.y].info.layerType == (int)LayerType.CAGE)
        {
            return;
        }

        DirectionType myDirection = directions[block.point.x, block.point.y];

        if (myDirection == DirectionType.DOWN)
        {
            int col = block.point.x;
            int row = block.point.y;

            // Walks toward y = 0 and stops at a cell with another direction, a fixed object or a
            // CAGE layer. Each empty cell with a layer is taken in turn, and cells with no layer
            // or with an ordinary block are passed over. Example: from y = 5, with 4 and 3 empty,
            // 2 having no layer, 1 empty and 0 occupied, the block moves to 4, then 3, then 1.
            for (int i = row - 1; i >= 0; --i)
            {
                if (directions[col, i] != DirectionType.DOWN || 
                    (IsExtantBlock(blocks[col, i]) && blocks[col, i].info.blockType == (int)BlockType.OBJECT && 
                        IsFixedBlock(blocks[col, i]) || 
                        layers[col, i] != null && layers[col, i].info.layerType == (int)LayerType.CAGE))
                {
                    break;
                }

                if (!IsExtantBlock(blocks[col, i]) && layers[col, i] != null && (layers[col, i].info.layerType != (int)LayerType.CAGE))
                {
                    // Relies on movePoint naming the slot the block currently holds, so that slot
                    // is emptied before the block is written into the new one.
                    blocks[col, block.movePoint.y] = null;
                    block.movePoint = new Point(col, i);
                    blocks[col, i] = block;
                } 
            }
        }

        // Mirror image for UP cells, walking toward y = height - 1 with the same stop and
        // pass-over rules.
        if (myDirection == DirectionType.UP)
        {
            int col = block.point.x;
            int row = block.point.y;

            for (int i = row + 1; i < Coordinate.height; ++i)
            {
                if (directions[col, i] != DirectionType.UP || 
                    (IsExtantBlock(blocks[col, i]) && blocks[col, i].info.blockType == (int)BlockType.OBJECT && 
                        IsFixedBlock(blocks[col, i]) || 
                        layers[col, i] != null && layers[col, i].info.layerType == (int)LayerType.CAGE))
                {
                    break;
                }

                if (!IsExtantBlock(blocks[col, i]) && layers[col, i] != null && (layers[col, i].info.layerType != (int)LayerType.CAGE))
                {
                    blocks[col, block.movePoint.y] = null;
                    block.movePoint = new Point(col, i);
                    blocks[col, i] = block;
                } 
            }
        }
    }

    /// <summary>
    /// Lists the groups on the board that can be cleared. NORMAL blocks give their colour group
    /// when it has two or more members, and COMBINATION blocks do the same through
    /// CombinationMatch. An ITEM block counts on its own, so its item group is listed even when it
    /// holds only itself. Other block types produce nothing.
    /// </summary>
    public List<List<BlockHandler>> GetHintLists()
    {
        List<List<BlockHandler>> hintlists = new List<List<BlockHandler>>();
        List<BlockHandler> prioritylist = new List<BlockHandler>(); 

        for (int i = 0; i < Coordinate.width; i++)
        {
            for (int j = 0; j < Coordinate.height; j++)
            {
                // Blocks on CAGE, CAGETRAP or TRAP_DUST layers never start a group. A block
                // already placed in a group is never used to start another, so the same group is
                // not listed twice.
                if (IsExtantBlock(blocks[i, j]) && prioritylist.FindIndex(item => item == blocks[i, j]) < 0 && layers[i, j] != null && layers[i, j].info.layerType != (int)LayerType.CAGE && layers[i, j].info.layerType != (int)LayerType.CAGETRAP && layers[i, j].info.layerType != (int)LayerType.TRAP_DUST)
                {
                    if (blocks[i, j].info.blockType == (int)BlockType.NORMAL)
                    {
                        List<BlockHandler> findblocks = NormalMatch(blocks[i, j]);

                        if (findblocks.Count >= 2)
                        {
                            hintlists.Add(findblocks);
                            prioritylist.AddRange(findblocks);
                        }
                    }
                    else if (blocks[i, j].info.blockType == (int)BlockType.ITEM)
                    {
                        // Query mode: the item group is read without rewriting the item's type.
                        List<BlockHandler> matchblocks = GetItemCompose(blocks[i, j], false);

                        hintlists.Add(matchblocks);

                        prioritylist.AddRange(matchblocks);
                    }
                    else if (blocks[i, j].info.blockType == (int)BlockType.COMBINATION)
                    {
                        List<BlockHandler> findblocks = GetCombinationMatchBlock(blocks[i, j]);

                        if (findblocks.Count >= 2)
                        {
                            hintlists.Add(findblocks);
                            
                            prioritylist.AddRange(findblocks);
                        }
                    }
                }
            }
        }

        return hintlists;
    }

    /// <summary>
    /// Clears the pending item state of every NORMAL and ITEM block, then calls InitState on every
    /// extant block. All SetState calls finish before any InitState runs, so no InitState call
    /// happens while another block still holds an old state.
    /// </summary>
    public void InitBlockState()
    {
        for (int i = 0; i < Coordinate.width; i++)
        {
            for (int j = 0; j < Coordinate.height; j++)
            {
                if (IsExtantBlock(blocks[i, j]))
                {
                    if (blocks[i, j].info.blockType == (int)BlockType.NORMAL || blocks[i, j].info.blockType == (int)BlockType.ITEM)
                    {
                        blocks[i, j].SetState(BlockItem.NONE);
                    }
                }
            }
        }

        for (int i = 0; i < Coordinate.width; i++)
        {
            for (int j = 0; j < Coordinate.height; j++)
            {
                if (IsExtantBlock(blocks[i, j]))
                {
                    blocks[i, j].InitState();
                }
            }
        }
    }

    /// <summary>
    /// Tags each block whose statusChange is NONE with a BlockItem state taken from the size of its
    /// group, then applies the tags with InitState on every extant block. Blocks with any other
    /// statusChange keep their state.
    /// </summary>
    public void SetBlockState()
    {
        for (int i = 0; i < Coordinate.width; i++)
        {
            for (int j = 0; j < Coordinate.height; j++)
            {
                if (IsExtantBlock(blocks[i, j]) && blocks[i, j].info.blockType == (int)BlockType.NORMAL && blocks[i, j].statusChange == BlockStatusChange.NONE && layers[i, j] != null && layers[i, j].info.layerType != (int)LayerType.CAGE && layers[i, j].info.layerType != (int)LayerType.CAGETRAP && layers[i, j].info.layerType != (int)LayerType.TRAP_DUST)
                {
                    List<BlockHandler> findblocks = NormalMatch(blocks[i, j]);
                    
                    BlockItem itemState = BlockItem.NONE;
                    // Thresholds by group size: 9 or more gives POP, 7 or 8 BOMB, 5 or 6 COL, and
                    // fewer NONE. Example: a group of 6 red blocks tags all six members COL.
                    if (findblocks.Count >= 9)
                    {
                        itemState = BlockItem.POP;
                    }
                    else if (findblocks.Count >= 7)
                    {
                        itemState = BlockItem.BOMB;
                    }
                    else if (findblocks.Count >= 5)
                    {
                        itemState = BlockItem.COL;
                    }

                    for (int k = 0; k < findblocks.Count; k++)
                    {
                        findblocks[k].SetState(itemState);
                    }
                }
                else if (IsExtantBlock(blocks[i, j]) && blocks[i, j].info.blockType == (int)BlockType.ITEM  && blocks[i, j].statusChange == BlockStatusChange.NONE && layers[i, j] != null && layers[i, j].info.layerType != (int)LayerType.CAGE && layers[i, j].info.layerType != (int)LayerType.CAGETRAP && layers[i, j].info.layerType != (int)LayerType.TRAP_DUST)
                {
                    List<BlockHandler> findblocks = GetItemCompose(blocks[i, j], false);

                    BlockItem itemState = BlockItem.NONE;
                    // An item group of two or more is tagged COLROW and a lone item gets NONE.
                    // GetItemCompose runs in query mode here, so no item's info is rewritten.
                    if (findblocks.Count >= 2)
                    {
                        itemState = BlockItem.COLROW;
                    }

                    for (int k = 0; k < findblocks.Count; k++)
                    {
                        findblocks[k].SetState(itemState);
                    }
                }
                else if (IsExtantBlock(blocks[i, j]) && blocks[i, j].statusChange == BlockStatusChange.NONE)
                {
                    blocks[i, j].SetState(BlockItem.NONE);
                }
            }
        }

        // The apply pass runs only after every tag is set, so all InitState calls see the final
        // tags.
        for (int i = 0; i < Coordinate.width; i++)
        {
            for (int j = 0; j < Coordinate.height; j++)
            {
                if (IsExtantBlock(blocks[i, j]))
                {
                    blocks[i, j].InitState();
                }
            }
        }
    }

    /// <summary>
    /// Puts every extant block into the ACTION state. The RAT, CAKE, LAMP, BUTTERFLY and NORMAL
    /// scans, and the COL/ROW and leaves toggles, only pick blocks in that state.
    /// </summary>
    public void SetInitAction()
    {
        for (int col = 0; col < Coordinate.width; col++)
        {
            for (int row = 0; row < Coordinate.height; row++)
            {
                if (IsExtantBlock(blocks[col, row]) && blocks[col, row] != null)
                {
                    blocks[col, row].action = BlockAction.ACTION;
                }
            }
        }
    }

    /// <summary>
    /// Swaps every active line item between COL and ROW, re-skins it through CreateBlock and
    /// returns the changed blocks. The else if matters: after the first branch turns a COL into a
    /// ROW, the second test would match the same block and turn it straight back.
    /// </summary>
    public List<BlockHandler> ChangeColRow()
    {
        List<BlockHandler> changeList = new List<BlockHandler>();
        for (int col = 0; col < Coordinate.width; col++)
        {
            for (int row = 0; row < Coordinate.height; row++)
            {
                if (IsExtantBlock(blocks[col, row]) && blocks[col, row].info.blockType == (int)BlockType.ITEM && blocks[col, row].info.detailType == (int)BlockItem.COL && blocks[col, row].action == BlockAction.ACTION)
                {
                    blocks[col, row].info.detailType = (int)BlockItem.ROW;
                    CreateBlock(blocks[col, row].parent, blocks[col, row].point, blocks[col, row].info, blocks[col, row].rate);
                    changeList.Add(blocks[col, row]);
                }
                else if (IsExtantBlock(blocks[col, row]) && blocks[col, row].info.blockType == (int)BlockType.ITEM && blocks[col, row].info.detailType == (int)BlockItem.ROW && blocks[col, row].action == BlockAction.ACTION)
                {
                    blocks[col, row].info.detailType = (int)BlockItem.COL;
                    CreateBlock(blocks[col, row].parent, blocks[col, row].point, blocks[col, row].info, blocks[col, row].rate);
                    changeList.Add(blocks[col, row]);
                }
            }
        }

        return changeList;
    }

    /// <summary>
    /// Cells eligible to receive dust: a TRAP_INIT_DUST layer with an extant block on it.
    /// </summary>
    public List<Point> GetVaildDustManPoints()
    {
        List<Point> points = new List<Point>();

        for (int col = 0; col < Coordinate.width; col++)
        {
            for (int row = 0; row < Coordinate.height; row++) 
            {
                if (layers[col, row] != null && layers[col, row].info.layerType == (int)LayerType.TRAP_INIT_DUST && IsExtantBlock(blocks[col, row]))
                {
                    points.Add(new Point(col, row));
                }
            }
        }

        return points;
    }

    /// <summary>
    /// Every TRAP_DUST layer on the board.
    /// </summary>
    public List<LayerHandler> GetDustLayers()
    {
        List<LayerHandler> dustLayers = new List<LayerHandler>();

        for (int col = 0; col < Coordinate.width; col++)
        {
            for (int row = 0; row < Coordinate.height; row++)
            {
                if (layers[col, row] != null && layers[col, row].info.layerType == (int)LayerType.TRAP_DUST)
                {
                    dustLayers.Add(layers[col, row]);
                }
            }
        }

        return dustLayers;
    }

    /// <summary>
    /// Toggles every CAGETRAP layer to SLICETRAP and every SLICETRAP layer to CAGETRAP, refreshing
    /// each through CreateLayer's reuse path. As in ChangeColRow, else if keeps a layer from being
    /// toggled back in the same call. Matches exclude CAGETRAP cells but not SLICETRAP ones, and
    /// InitState runs on every extant block only when at least one layer changed.
    /// </summary>
    public List<LayerHandler> ChangeTrapLayer()
    {
        List<LayerHandler> changeList = new List<LayerHandler>();

        for (int col = 0; col < Coordinate.width; col++)
        {
            for (int row = 0; row < Coordinate.height; row++)
            {
                if (layers[col, row] != null && layers[col, row].info.layerType == (int)LayerType.CAGETRAP)
                {
                    layers[col, row].info.layerType = (int)LayerType.SLICETRAP;
                    CreateLayer(new Point(col, row), layers[col, row].info, layers[col, row].sinkerDirection);
                    changeList.Add(layers[col, row]);
                }
                else if (layers[col, row] != null && layers[col, row].info.layerType == (int)LayerType.SLICETRAP)
                {
                    layers[col, row].info.layerType = (int)LayerType.CAGETRAP;
                    CreateLayer(new Point(col, row), layers[col, row].info, layers[col, row].sinkerDirection);
                    changeList.Add(layers[col, row]);
                }
            }
        }

        if (changeList.Count > 0)
        {
            for (int i = 0; i < Coordinate.width; i++)
            {
                for (int j = 0; j < Coordinate.height; j++)
                {
                    if (IsExtantBlock(blocks[i, j]))
                    {
                        blocks[i, j].InitState();
                    }
                }
            }
        }

        return changeList;
    }

    /// <summary>
    /// Moves each TRAP_DUST marker to a random eligible cell: the chosen TRAP_INIT_DUST cell
    /// becomes TRAP_DUST and the old cell becomes TRAP_INIT_DUST, so the number of dust cells stays
    /// the same. Dust with no eligible target stays where it is.
    /// </summary>
    public List<LayerHandler> ChangeDustLayer()
    {
        List<LayerHandler> changeList = new List<LayerHandler>();

        for (int col = 0; col < Coordinate.width; col++)
        {
            for (int row = 0; row < Coordinate.height; row++)
            {
                // Both layers of each move go into changeList, so when the scan later reaches a
                // newly dusted cell, the Contains test skips it and no dust moves twice in one
                // call.
                if (layers[col, row] != null && layers[col, row].info.layerType == (int)LayerType.TRAP_DUST && !changeList.Contains(layers[col, row]))
                {
                    // Candidates are gathered again for every move, because earlier moves in this
                    // call change which cells are TRAP_INIT_DUST. A cell just vacated can be
                    // chosen by a later move if it holds a block.
                    List<Point> dustManPoint = GetVaildDustManPoints();

                    if (dustManPoint.Count > 0)
                    {
                        // Random.Range(0, Count) with ints never returns Count, so the index is in
                        // range whenever at least one candidate exists.
                        Point point = dustManPoint[UnityEngine.Random.Range(0, dustManPoint.Count)];
                        LayerHandler dustManLayer = layers[point.x, point.y];

                        dustManLayer.info.layerType = (int)LayerType.TRAP_DUST;

                        CreateLayer(point, dustManLayer.info, dustManLayer.sinkerDirection);

                        layers[col, row].info.layerType = (int)LayerType.TRAP_INIT_DUST;

                        CreateLayer(new Point(col, row), layers[col, row].info, layers[col, row].sinkerDirection);

                        changeList.Add(layers[col, row]);
                        changeList.Add(dustManLayer);
                    }
                }
            }
        }

        // Blocks get InitState only when some dust actually moved.
        if (changeList.Count > 0)
        {
            for (int i = 0; i < Coordinate.width; i++)
            {
                for (int j = 0; j < Coordinate.height; j++)
                {
                    if (IsExtantBlock(blocks[i, j]))
                    {
                        blocks[i, j].InitState();
                    }
                }
            }
        }

        return changeList;
    }

    /// <summary>
    /// Toggles every active LEAVES0 object to LEAVES1 and every LEAVES1 object to LEAVES0,
    /// returning the changed blocks. As in ChangeColRow, else if keeps a block from flipping
    /// straight back.
    /// </summary>
    public List<BlockHandler> ChangeMirror()
    {
        List<BlockHandler> changeList = new List<BlockHandler>();

        for (int col = 0; col < Coordinate.width; col++)
        {
            for (int row = 0; row < Coordinate.height; row++)
            {
                if (IsExtantBlock(blocks[col, row]) && blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.LEAVES0 && blocks[col, row].action == BlockAction.ACTION)
                {
                    // The GameObject is deactivated before CreateBlock applies the new detail to
                    // the same handler.
                    blocks[col, row].gameObject.SetActive(false);
                    blocks[col, row].info.detailType = (int)ObjectBlockType.LEAVES1;
                    CreateBlock(blocks[col, row].parent, blocks[col, row].point, blocks[col, row].info, blocks[col, row].rate);
                    changeList.Add(blocks[col, row]);
                }
                else if (IsExtantBlock(blocks[col, row]) && blocks[col, row].info.blockType == (int)BlockType.OBJECT && blocks[col, row].info.detailType == (int)ObjectBlockType.LEAVES1 && blocks[col, row].action == BlockAction.ACTION)
                {
                    blocks[col, row].gameObject.SetActive(false);
                    blocks[col, row].info.detailType = (int)ObjectBlockType.LEAVES0;
                    CreateBlock(blocks[col, row].parent, blocks[col, row].point, blocks[col, row].info, blocks[col, row].rate);
                    changeList.Add(blocks[col, row]);
                }
            }
        }

        return changeList;
    }

    /// <summary>
    /// Returns true when no move is left. Any extant item anywhere returns false at once, whatever
    /// its layer. Otherwise a block passing IsVaildNormalTouchBlock, or
    /// IsVaildCombinationTouchBlock, on a layer other than CAGE, CAGETRAP or TRAP_DUST returns
    /// false when a neighbour of the same kind stands on such a layer too. Layers under extant
    /// blocks are read without null checks.
    /// </summary>
    public bool IsGameOverMap()
    {
        bool isGameOver = true;

        for (int col = 0; col < Coordinate.width; col++)
        {
            for (int row = 0; row < Coordinate.height; row++)
            {
                if (IsExtantBlock(blocks[col, row]) && blocks[col, row].info.blockType == (int)BlockType.ITEM)
                {
                    return false;
                }
                else if (IsExtantBlock(blocks[col, row]) && layers[col, row].info.layerType != (int)LayerType.CAGE && layers[col, row].info.layerType != (int)LayerType.CAGETRAP && layers[col, row].info.layerType != (int)LayerType.TRAP_DUST && IsVaildNormalTouchBlock(blocks[col, row].info))
                {
                    List<Point> points = GetNeighborPoints(new Point(col, row));

                    for (int i = 0; i < points.Count; i++)
                    {
                        int x = points[i].x;
                        int y = points[i].y;

                        if (IsExtantBlock(blocks[x, y]) && layers[x, y].info.layerType != (int)LayerType.CAGE && layers[x, y].info.layerType != (int)LayerType.CAGETRAP && layers[x, y].info.layerType != (int)LayerType.TRAP_DUST && IsVaildNormalTouchBlock(blocks[x, y].info))
                        {
                            return false;
                        }
                    }
                }
                else if (IsExtantBlock(blocks[col, row]) && layers[col, row].info.layerType != (int)LayerType.CAGE && layers[col, row].info.layerType != (int)LayerType.CAGETRAP && layers[col, row].info.layerType != (int)LayerType.TRAP_DUST && IsVaildCombinationTouchBlock(blocks[col, row].info))
                {
                    List<Point> points = GetNeighborPoints(new Point(col, row));

                    for (int i = 0; i < points.Count; i++)
                    {
                        int x = points[i].x;
                        int y = points[i].y;

                        if (IsExtantBlock(blocks[x, y]) && layers[x, y].info.layerType != (int)LayerType.CAGE && layers[x, y].info.layerType != (int)LayerType.CAGETRAP && layers[x, y].info.layerType != (int)LayerType.TRAP_DUST && IsVaildCombinationTouchBlock(blocks[x, y].info))
                        {
                            return false;
                        }
                    }
                }
            }
        }

        return isGameOver;
    }

    /// <summary>
    /// True when at least one move exists: an item on a layer other than CAGE, CAGETRAP or
    /// TRAP_DUST, or a block on such a layer whose NormalMatch or CombinationMatch group has two or
    /// more members. It returns on the first hit. Items under those three layers do not count here,
    /// while IsGameOverMap accepts any item.
    /// </summary>
    public bool CheckVaild()
    {
        for (int i = 0; i < Coordinate.width; i++)
        {
            for (int j = 0; j < Coordinate.height; j++)
            {
                if (IsExtantBlock(blocks[i, j]) && blocks[i, j].info.blockType == (int)BlockType.ITEM && layers[i, j].info.layerType != (int)LayerType.CAGE && layers[i, j].info.layerType != (int)LayerType.CAGETRAP && layers[i, j].info.layerType != (int)LayerType.TRAP_DUST)
                {
                    return true;
                }
                else if (IsExtantBlock(blocks[i, j]) && layers[i, j].info.layerType != (int)LayerType.CAGE && layers[i, j].info.layerType != (int)LayerType.CAGETRAP && layers[i, j].info.layerType != (int)LayerType.TRAP_DUST && IsVaildNormalTouchBlock(blocks[i, j].info) && NormalMatch(blocks[i, j]).Count >= 2)
                {
                    return true;
                }
                else if (IsExtantBlock(blocks[i, j]) && layers[i, j].info.layerType != (int)LayerType.CAGE && layers[i, j].info.layerType != (int)LayerType.CAGETRAP && layers[i, j].info.layerType != (int)LayerType.TRAP_DUST && IsVaildCombinationTouchBlock(blocks[i, j].info) && GetCombinationMatchBlock(blocks[i, j]).Count >= 2)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Block kinds that join colour matches: NORMAL, FANCY, and OBJECT blocks of LAMP or RAT
    /// detail.
    /// </summary>
    public bool IsVaildNormalTouchBlock(Data.BlockInfo info)
    {
        if (info.blockType == (int)BlockType.NORMAL || info.blockType == (int)BlockType.FANCY || (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)ObjectBlockType.LAMP || info.blockType == (int)BlockType.OBJECT && info.detailType == (int)ObjectBlockType.RAT))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only COMBINATION blocks whose detailType equals BlockFancyType.NORMAL count toward
    /// combination moves.
    /// </summary>
    public bool IsVaildCombinationTouchBlock(Data.BlockInfo info)
    {
        if (info.blockType == (int)BlockType.COMBINATION && info.detailType == (int)BlockFancyType.NORMAL)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Recolours the board. Every NORMAL block on a layer other than CAGE, CAGETRAP or TRAP_DUST
    /// gets BlockColor.RANDOM and is applied again through CreateBlock's reuse path. Items, objects
    /// and blocks under those layers keep their colours.
    /// </summary>
    public void ResetBlock()
    {
        for (int i = 0; i < Coordinate.width; i++)
        {
            for (int j = 0; j < Coordinate.height; j++)
            {
                if (IsExtantBlock(blocks[i, j]) && blocks[i, j].info.blockType == (int)BlockType.NORMAL && layers[i, j] != null && layers[i, j].info.layerType != (int)LayerType.CAGE && layers[i, j].info.layerType != (int)LayerType.CAGETRAP && layers[i, j].info.layerType != (int)LayerType.TRAP_DUST)
                {
                    blocks[i, j].info.blockColor = (int)BlockColor.RANDOM;
                    CreateBlock(blocks[i, j].parent, blocks[i, j].point, blocks[i, j].info, blocks[i, j].rate);
                }
            }
        }
    }

    /// <summary>
    /// A block counts as present only when the slot is non-null and its status is not DESTROY, so
    /// blocks already being removed drop out of every search that uses this test.
    /// </summary>
    public bool IsExtantBlock(BlockHandler checkBlock)
    {
        if (checkBlock == null)
        {
            return false;
        }

        if (checkBlock.status == BlockStatus.DESTROY)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Objects that never fall: STONE2, STONE3, STONE4, RAINBOW, BUTTERFLY, RUG, FLOWER and CAKE.
    /// Only detailType is compared, and detailType holds values from different enums depending on
    /// blockType, so SetMovePoint pairs this with a blockType == OBJECT test.
    /// </summary>
    public bool IsFixedBlock(BlockHandler checkBlock)
    {
        if (checkBlock.info.detailType == (int)ObjectBlockType.STONE2)
        {
            return true;
        }

        if (checkBlock.info.detailType == (int)ObjectBlockType.RAINBOW)
        {
            return true;
        }

        if (checkBlock.info.detailType == (int)ObjectBlockType.BUTTERFLY)
        {
            return true;
        }

        if (checkBlock.info.detailType == (int)ObjectBlockType.RUG)
        {
            return true;
        }

        if (checkBlock.info.detailType == (int)ObjectBlockType.STONE3)
        {
            return true;
        }

        if (checkBlock.info.detailType == (int)ObjectBlockType.STONE4)
        {
            return true;
        }

        if (checkBlock.info.detailType == (int)ObjectBlockType.FLOWER)
        {
            return true;
        }

        if (checkBlock.info.detailType == (int)ObjectBlockType.CAKE)
        {
            return true;
        }
       
        return false;
    }

    /// <summary>
    /// Applies SetDownColor to each listed block; SetUpColor below does the same with SetUpColor.
    /// </summary>
    public void SetDownColor(List<BlockHandler> matchBlocks)
    {
        for (int i = 0; i < matchBlocks.Count; ++i)
        {
            matchBlocks[i].SetDownColor();
        }
    }

    public void SetUpColor(List<BlockHandler> matchBlocks)
    {
        for (int i = 0; i < matchBlocks.Count; ++i)
        {
            matchBlocks[i].SetUpColor();
        }
    }

    /// <summary>
    /// Replaces the remembered hint set with hintList and starts each block's animation. Blocks
    /// from an earlier hint leave the set without being stopped here, so StopHintAnimation must run
    /// before a new hint if the old animations are to end.
    /// </summary>
    public void StartHintAnimation(List<BlockHandler> hintList)
    {
        currentHintBlocks.Clear();
        
        for (int i = 0; i < hintList.Count; ++i)
        {
            currentHintBlocks.Add(hintList[i]);

            hintList[i].StartHintAnimation();
        }
    }

    /// <summary>
    /// Stops the animation of every remembered block, skipping entries that are now null. The set
    /// itself is kept until the next StartHintAnimation.
    /// </summary>
    public void StopHintAnimation()
    {
        for (int i = 0; i < currentHintBlocks.Count; ++i)
        {
            if (currentHintBlocks[i] != null)
                currentHintBlocks[i].StopHintAnimation();
        }
    }
}
