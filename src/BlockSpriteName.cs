/*
 * Turns block, layer and mission records into sprite-name strings. It looks up enum values in the
 * static tables below and appends colour letters or life counts. GetBlockName names a block on the
 * board from its blockType, detailType, blockColor and blockLife, the GetStateName overloads name
 * a coloured block's transition and state pictures, and GetLayerName names an overlay layer.
 * GetMissionName passes a mission record to GetBlockMissionName or GetLayerMissionName, which
 * reuse the same tables but mostly swap the live count for fixed suffixes. Lookups use the
 * Dictionary indexer, so a colour or detail value missing from its table throws
 * KeyNotFoundException, while a type that no branch matches yields the empty string.
 */
using System.Collections.Generic;
using Data;

public class BlockSpriteName
{
    /// <summary>
    /// Base sprite name for each colour, with RANDOM using the gray picture; the methods below
    /// return these names as they stand or extend them with a suffix.
    /// </summary>
    public static Dictionary<BlockColor, string> blockColorName = new Dictionary<BlockColor, string>()
    {
        {BlockColor.RANDOM, "block_gray"},
        {BlockColor.BLUE, "block_blue"},
        {BlockColor.RED, "block_red"},
        {BlockColor.PINK, "block_purple"},
        {BlockColor.YELLOW, "block_yellow"},
        {BlockColor.GREEN, "block_green"},
        {BlockColor.ORANGE, "block_orange"}
    };

    /// <summary>
    /// One-letter colour code appended to a base name to pick a coloured variant, so BLUE gives "b"
    /// and a blue shell becomes "shell_b"; RANDOM maps to "w".
    /// </summary>
    public static Dictionary<BlockColor, string> blockStateName = new Dictionary<BlockColor, string>()
    {
        {BlockColor.RANDOM, "w"},
        {BlockColor.BLUE, "b"},
        {BlockColor.RED, "r"},
        {BlockColor.PINK, "p"},
        {BlockColor.YELLOW, "y"},
        {BlockColor.GREEN, "g"},
        {BlockColor.ORANGE, "o"}
    };

    /// <summary>
    /// POP, EXTENDCOLROW and EXTENDBOMB all share the base "cube", so the item kind cannot be
    /// recovered from the name alone.
    /// </summary>
    public static Dictionary<BlockItem, string> blockItemName = new Dictionary<BlockItem, string>()
    {
        {BlockItem.COL, "firerocket_col"},
        {BlockItem.ROW, "firerocket_row"},
        {BlockItem.BOMB, "tntbomb"},
        {BlockItem.POP, "cube"},
        {BlockItem.EXTENDCOLROW, "cube"},
        {BlockItem.EXTENDBOMB, "cube"}
    };

    /// <summary>
    /// Each treasure shares one picture between its UP and DOWN variants, so direction never
    /// appears in the name.
    /// </summary>
    public static Dictionary<BlockSinker, string> blockSinkerName = new Dictionary<BlockSinker, string>()
    {
        {BlockSinker.CROWN_DOWN, "treasure_crown"},
        {BlockSinker.KEY_DOWN, "treasure_key"},
        {BlockSinker.CROWN_UP, "treasure_crown"},
        {BlockSinker.KEY_UP, "treasure_key"},
        {BlockSinker.PENDANT_DOWN, "treasure_pendant"},
        {BlockSinker.RING_DOWN, "treasure_ring"},
        {BlockSinker.PENDANT_UP, "treasure_pendant"},
        {BlockSinker.RING_UP, "treasure_ring"}
    };

    /// <summary>
    /// Base names for blockers; STONESLAB and COLORSTONESLAB both map to "stone". The VINE branches
    /// below never read this table and return a colour name instead.
    /// </summary>
    public static Dictionary<BlockBlocker, string> blockBlockerName = new Dictionary<BlockBlocker, string>()
    {
        {BlockBlocker.MAGICBALL, "magicball"},
        {BlockBlocker.STONESLAB, "stone"},
        {BlockBlocker.LAMP, "lamp"},
        {BlockBlocker.ICE, "ice"},
        {BlockBlocker.TIMEBOMB, "timebomb"},
        {BlockBlocker.BROOCH, "brooch"},
        {BlockBlocker.MAGICPOT, "magicpot"},
        {BlockBlocker.SHELL, "shell"},
        {BlockBlocker.COLORSTONESLAB, "stone"},
        {BlockBlocker.CRYSTAL, "silvercup_tray"},
        {BlockBlocker.POUCH, "pouch"},
        {BlockBlocker.QUARTZ, "quartz"},
        {BlockBlocker.HARP, "harp"},
        {BlockBlocker.BUTTERFLY, "butterfly"},
        {BlockBlocker.MIRRORON, "mirror_on"},
        {BlockBlocker.MIRROROFF, "mirror_off"},
        {BlockBlocker.COBRA, "cobra"},
        {BlockBlocker.FROG, "frog"},
        {BlockBlocker.HIGHJELLY, "highjelly"}
    };

    /// <summary>
    /// Only the treasure chest has a name here; GetBlockName adds the life count to it.
    /// </summary>
    public static Dictionary<BlockCombination, string> blockCombinationName = new Dictionary<BlockCombination, string>()
    {
        {BlockCombination.TREASURECHEST, "chest"},
    };

    /// <summary>
    /// Chooses a name pattern by blockType, then by detailType, and returns at the first match.
    /// Most blocker patterns append blockLife, the colour letter, or both. A blocker whose
    /// detailType matches no branch leaves its block without returning and ends at the empty string
    /// below.
    /// </summary>
    public static string GetBlockName(BlockInfo info)
    {
        //color
        if (info.blockType == (int) BaseBlockType.COLOR)
            return blockColorName[(BlockColor) info.blockColor];

            //item
        else if (info.blockType == (int) BaseBlockType.ITEM)
        {
            // These three item kinds add the colour letter, so a GREEN POP item gives "cube_g".
            // Rockets and bombs come back as their bare table names, without colour.
            if (info.detailType == (int) BlockItem.EXTENDCOLROW || info.detailType == (int) BlockItem.EXTENDBOMB ||
                info.detailType == (int) BlockItem.POP)
                return string.Format("{0}_{1}", blockItemName[(BlockItem) info.detailType],
                    blockStateName[(BlockColor) info.blockColor]);
            else
                return blockItemName[(BlockItem) info.detailType];
        }

            //sinker
        else if (info.blockType == (int) BaseBlockType.SINKER)
        {
            // UP and DOWN variants of a treasure resolve to the same name.
            return blockSinkerName[(BlockSinker) info.detailType];
        }

            //blocker
        else if (info.blockType == (int) BaseBlockType.BLOCKER)
        {
            if (info.detailType == (int) BlockBlocker.MAGICBALL)
            {
                // A magic ball takes no suffix, whatever its colour or life.
                return string.Format("{0}", blockBlockerName[(BlockBlocker) info.detailType]);
            }
            else if (info.detailType == (int) BlockBlocker.STONESLAB)
            {
                // A stone slab appends its life count, so blockLife 0, 1 and 2 give "stone_0",
                // "stone_1" and "stone_2".
                return string.Format("{0}_{1}", blockBlockerName[(BlockBlocker) info.detailType], info.blockLife);
            }
            else if (info.detailType == (int) BlockBlocker.LAMP)
            {
                // A lamp follows the same life pattern, so blockLife 1 gives "lamp_1".
                return string.Format("{0}_{1}", blockBlockerName[(BlockBlocker) info.detailType], info.blockLife);
            }
            else if (info.detailType == (int) BlockBlocker.ICE)
            {
                return string.Format("{0}", blockBlockerName[(BlockBlocker) info.detailType]);
            }
            else if (info.detailType == (int) BlockBlocker.TIMEBOMB)
            {
                // A time bomb appends its colour letter, not a count, so a RED time bomb gives
                // "timebomb_r".
                return string.Format("{0}_{1}", blockBlockerName[(BlockBlocker) info.detailType],
                    blockStateName[(BlockColor) info.blockColor]);
            }
            else if (info.detailType == (int) BlockBlocker.BROOCH)
            {
                return string.Format("{0}_{1}", blockBlockerName[(BlockBlocker) info.detailType], info.blockLife);
            }
            else if (info.detailType == (int) BlockBlocker.VINE)
            {
                // A vine returns the plain coloured block picture, for example "block_yellow" for
                // YELLOW, reading the colour table rather than the blocker table.
                return blockColorName[(BlockColor) info.blockColor];
            }
            else if (info.detailType == (int) BlockBlocker.MAGICPOT)
            {
                return string.Format("{0}_{1}", blockBlockerName[(BlockBlocker) info.detailType], info.blockLife);
            }
            else if (info.detailType == (int) BlockBlocker.SHELL)
            {
                return string.Format("{0}_{1}", blockBlockerName[(BlockBlocker) info.detailType],
                    blockStateName[(BlockColor) info.blockColor]);
            }
            else if (info.detailType == (int) BlockBlocker.MAGICSTONE)
            {
                // A magic stone appends both the colour letter and the life, so a PINK one with
                // blockLife 2 gets "_p_2" after its base name.
                return string.Format("{0}_{1}_{2}", blockBlockerName[(BlockBlocker) info.detailType],
                    blockStateName[(BlockColor) info.blockColor], info.blockLife);
            }
            else if (info.detailType == (int) BlockBlocker.SILVERCUP)
            {
                // SILVERCUP and GOLDBAR share their numbers with CRYSTAL and BUTTERFLY and take
                // those entries of blockBlockerName.
                return string.Format("{0}", blockBlockerName[(BlockBlocker) info.detailType]);
            }
            else if (info.detailType == (int) BlockBlocker.GOLDBAR)
            {
                return string.Format("{0}", blockBlockerName[(BlockBlocker) info.detailType]);
            }
            else if (info.detailType == (int) BlockBlocker.CRYSTAL)
            {
                return string.Format("{0}_{1}_{2}", blockBlockerName[(BlockBlocker) info.detailType],
                    blockStateName[(BlockColor) info.blockColor], info.blockLife);
            }
            else if (info.detailType == (int) BlockBlocker.POUCH)
            {
                return string.Format("{0}_{1}", blockBlockerName[(BlockBlocker) info.detailType], info.blockLife);
            }
            else if (info.detailType == (int) BlockBlocker.QUARTZ)
            {
                return string.Format("{0}_{1}_{2}", blockBlockerName[(BlockBlocker)info.detailType],
                    blockStateName[(BlockColor)info.blockColor], info.blockLife);
            }
            else if (info.detailType == (int)BlockBlocker.FROG)
            {
                // A frog takes its base name alone.
                return string.Format("{0}", blockBlockerName[(BlockBlocker)info.detailType]);
            }
            else if (info.detailType == (int)BlockBlocker.MIRROROFF)
            {
                return string.Format("{0}", blockBlockerName[(BlockBlocker)info.detailType]);
            }
            else if (info.detailType == (int)BlockBlocker.HIGHJELLY)
            {
                // A high jelly appends its life, so blockLife 3 gives "highjelly_3".
                return string.Format("{0}_{1}", blockBlockerName[(BlockBlocker)info.detailType], info.blockLife);
            }
        }
        //blast
        else if (info.blockType == (int) BaseBlockType.BLAST)
            return string.Format("potion_{0}", blockStateName[(BlockColor) info.blockColor]);

        else if (info.blockType == (int) BaseBlockType.LIGHT)
            return string.Format("potion_{0}", "e");

        else if (info.blockType == (int)BaseBlockType.COMBINATION && info.detailType == (int)BlockCombination.TREASURECHEST)
            return string.Format("{0}_{1}", blockCombinationName[(BlockCombination)info.detailType], info.blockLife);

        // Reached by any blockType not tested above, by a COMBINATION other than TREASURECHEST,
        // and by a BLOCKER with no matching detail branch.
        return string.Empty;
    }

    /// <summary>
    /// Picks the picture for a coloured block that is about to turn into an item; both rockets share
    /// the line picture, and any other unlisted state gets the empty string.
    /// </summary>
    public static string GetStateName(BlockItem state, BlockInfo info)
    {
        // NONE gives the plain colour picture. BLUE with BOMB gives "block_blue_bomb", and RED
        // with COL or ROW gives "block_red_line".
        if (state == BlockItem.NONE)
            return blockColorName[(BlockColor) info.blockColor];
        else if (state == BlockItem.COL || state == BlockItem.ROW)
            return string.Format("{0}{1}", blockColorName[(BlockColor) info.blockColor], "_line");
        else if (state == BlockItem.BOMB)
            return string.Format("{0}{1}", blockColorName[(BlockColor) info.blockColor], "_bomb");
        else if (state == BlockItem.POP)
            return string.Format("{0}{1}", blockColorName[(BlockColor) info.blockColor], "_cube");

        return string.Empty;
    }

    /// <summary>
    /// Prefix "block_state_" plus the colour letter, so GREEN gives "block_state_g" and RANDOM
    /// gives "block_state_w".
    /// </summary>
    public static string GetStateName(BlockInfo info)
    {
        return string.Format("{0}{1}", "block_state_", blockStateName[(BlockColor) info.blockColor]);
    }

    /// <summary>
    /// Fixed name per layer type, and some names differ from the enum: MAGICHAT gives "cage" and
    /// ONION gives "jam". Any other layer type yields the empty string.
    /// </summary>
    public static string GetLayerName(LayerInfo info)
    {
        if (info.layerType == (int) BaseLayerType.BUBBLE)
            return "bubble";
        else if (info.layerType == (int) BaseLayerType.MAGICHAT)
            return "cage";
        else if (info.layerType == (int) BaseLayerType.TRAP02)
            return "trap02";
        else if (info.layerType == (int) BaseLayerType.TRAP01)
            return "trap01";
        else if (info.layerType == (int) BaseLayerType.DUSTMAN)
            return "dustman";
        else if (info.layerType == (int) BaseLayerType.ONION)
            return "jam";

        return string.Empty;
    }

    /// <summary>
    /// Dispatches on missionType. The methods it calls then read info.type, which is compared with
    /// block types for BLOCK missions and with layer types for LAYER missions. Other mission types
    /// return the empty string.
    /// </summary>
    public static string GetMissionName(MissionInfo info)
    {
        if (info.missionType == (int) BaseMissionType.BLOCK)
            return GetBlockMissionName(info);
        else if (info.missionType == (int) BaseMissionType.LAYER)
            return GetLayerMissionName(info);

        return string.Empty;
    }

    /// <summary>
    /// Follows the same branch order as GetBlockName but reads info.type instead of blockType, and
    /// builds the mission icon name rather than a live block picture. Several blockers therefore
    /// ignore the record's life or use literal names. Brooch and crystal still append blockLife as
    /// on the board.
    /// </summary>
    public static string GetBlockMissionName(MissionInfo info)
    {
        //color
        if (info.type == (int) BaseBlockType.COLOR)
            return blockColorName[(BlockColor) info.blockColor];
        
        //item
        else if (info.type == (int) BaseBlockType.ITEM)
        {
            // Only EXTENDCOLROW gets a colour letter here. POP and EXTENDBOMB come back as a bare
            // "cube", unlike in GetBlockName.
            if (info.detailType == (int) BlockItem.EXTENDCOLROW)
                return string.Format("{0}_{1}", blockItemName[(BlockItem) info.detailType],
                    blockStateName[(BlockColor) info.blockColor]);
            else
                return blockItemName[(BlockItem) info.detailType];
        }
        
        //sinker
        else if (info.type == (int) BaseBlockType.SINKER)
        {
            return blockSinkerName[(BlockSinker) info.detailType];
        }

        //blocker
        else if (info.type == (int) BaseBlockType.BLOCKER)
        {
            if (info.detailType == (int) BlockBlocker.MAGICBALL)
            {
                return string.Format("{0}", blockBlockerName[(BlockBlocker) info.detailType]);
            }
            else if (info.detailType == (int) BlockBlocker.STONESLAB)
            {
                // The life part is pinned to 0, so every stone-slab mission shows "stone_0"
                // whatever blockLife holds; lamp, magic pot and magic stone below do the same.
                return string.Format("{0}_{1}", blockBlockerName[(BlockBlocker) info.detailType], 0);
            }
            else if (info.detailType == (int) BlockBlocker.LAMP)
            {
                return string.Format("{0}_{1}", blockBlockerName[(BlockBlocker) info.detailType], 0);
            }
            else if (info.detailType == (int) BlockBlocker.ICE)
            {
                return string.Format("{0}", blockBlockerName[(BlockBlocker) info.detailType]);
            }
            else if (info.detailType == (int) BlockBlocker.TIMEBOMB)
            {
                return string.Format("{0}_{1}", blockBlockerName[(BlockBlocker) info.detailType],
                    blockStateName[(BlockColor) info.blockColor]);
            }
            else if (info.detailType == (int) BlockBlocker.BROOCH)
            {
                return string.Format("{0}_{1}", blockBlockerName[(BlockBlocker) info.detailType], info.blockLife);
            }
            else if (info.detailType == (int) BlockBlocker.VINE)
            {
                return blockColorName[(BlockColor) info.blockColor];
            }
            else if (info.detailType == (int) BlockBlocker.MAGICPOT)
            {
                return string.Format("{0}_{1}", blockBlockerName[(BlockBlocker) info.detailType], 0);
            }
            else if (info.detailType == (int) BlockBlocker.SHELL)
            {
                return string.Format("{0}_{1}", blockBlockerName[(BlockBlocker) info.detailType],
                    blockStateName[(BlockColor) info.blockColor]);
            }
            else if (info.detailType == (int) BlockBlocker.MAGICSTONE)
            {
                return string.Format("{0}_{1}_{2}", blockBlockerName[(BlockBlocker) info.detailType],
                    blockStateName[(BlockColor) info.blockColor], 0);
            }
            else if (info.detailType == (int) BlockBlocker.SILVERCUP)
            {
                // Silver cup and gold bar return literal names instead of table entries.
                return "silvercup";
            }
            else if (info.detailType == (int) BlockBlocker.GOLDBAR)
            {
                return "goldbar";
            }
            else if (info.detailType == (int) BlockBlocker.CRYSTAL)
            {
                return string.Format("{0}_{1}_{2}", blockBlockerName[(BlockBlocker) info.detailType],
                    blockStateName[(BlockColor) info.blockColor], info.blockLife);
            }
            else if (info.detailType == (int) BlockBlocker.POUCH)
            {
                // Pouch and quartz use the fixed suffix "m" in place of life or colour, giving
                // "pouch_m" and "quartz_m".
                return string.Format("{0}_{1}", blockBlockerName[(BlockBlocker) info.detailType], "m");
            }
            else if (info.detailType == (int) BlockBlocker.QUARTZ)
            {
                return string.Format("{0}_{1}", blockBlockerName[(BlockBlocker) info.detailType], "m");
            }
            else if (info.detailType == (int)BlockBlocker.MIRROROFF)
            {
                // The switched-off mirror uses a literal icon name rather than its table entry
                // "mirror_off".
                return "mirror_m";
            }
        }
        //blast
        else if (info.type == (int) BaseBlockType.BLAST)
            return string.Format("potion_{0}", blockStateName[(BlockColor) info.blockColor]);

        else if (info.type == (int) BaseBlockType.LIGHT)
            return string.Format("potion_{0}", "e");

        else if (info.type == (int) BaseBlockType.COMBINATION)
        {
            // The chest icon is the bare name, without the life count that GetBlockName appends.
            if (info.detailType == (int) BlockCombination.TREASURECHEST)
                return "chest";
        }

        // Also reached by a blocker or combination detail with no branch above.
        return string.Empty;
    }

    public static string GetLayerMissionName(MissionInfo info)
    {
        // Only bubble and cage are named for layer missions. Other layer types give the empty
        // string, including trap, dustman and onion layers that GetLayerName does name.
        if (info.type == (int) BaseLayerType.BUBBLE)
            return "bubble";
        else if (info.type == (int) BaseLayerType.MAGICHAT)
            return "cage";

        return string.Empty;
    }
}
