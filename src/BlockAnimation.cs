/*
 * Static helpers that spawn a one-shot board effect at a world position, scale it against
 * Coordinate.sizeX, name it and start it with Play. Most effects are built fresh through
 * Widget.Create, while bomb, cube, pouch, mirror, trap and dust effects are drawn from pools named
 * by string through BMPool.GetItem. The only shared state is the two static size factors.
 * CubeCrash also aims and stretches a beam between two points and places a second effect at the
 * target.
 */
using UnityEngine;

public static class BlockAnimation
{
	/// <summary>
	/// Most effects use this factor, so their uniform scale is 0.85 times Coordinate.sizeX; with
	/// sizeX 1.2 the scale would be 1.02 on every axis.
	/// </summary>
	static float blockSize = 0.85f;
	/// <summary>
	/// Only TrapChange uses this factor, which makes trap effects slightly larger than block
	/// effects.
	/// </summary>
	static float layerSize = 0.86f;
	public static void NormalCrash(Vector3 position, BlockColor color)
	{
		NormalCrashHandler effect = Widget.Create<NormalCrashHandler>();
		effect.transform.position = position;
		effect.transform.localScale = Vector3.one * Coordinate.sizeX * blockSize;
		effect.name = "normalCrush";
		effect.Play(color);
	}

	public static void TimeBombCrash(Vector3 position, BlockColor color)
	{
		TimeBombCrashHandler effect = Widget.Create<TimeBombCrashHandler>();
		effect.transform.position = position;
		effect.transform.localScale = Vector3.one * Coordinate.sizeX * blockSize;
		effect.name = "timeBombCrush";
		effect.Play(color);
	}

	public static void BroochCrash(Vector3 position, bool isSound=true)
	{
		BroochCrashHandler effect = Widget.Create<BroochCrashHandler>();
		effect.transform.position = position;
		effect.transform.localScale = Vector3.one * Coordinate.sizeX * blockSize;
		effect.name = "broochCrush";
		effect.Play(isSound);
	}

	public static void CageCrash(Vector3 position)
	{
		CageCrashHandler effect = Widget.Create<CageCrashHandler>();
		effect.transform.position = position;
		effect.transform.localScale = Vector3.one * Coordinate.sizeX * blockSize;
		effect.name = "cageCrush";
		effect.Play();
	}

	public static void ColorStoneSlabCrash(Vector3 position, BlockColor color)
	{
		ColorStoneSlabCrashHandler effect = Widget.Create<ColorStoneSlabCrashHandler>();
		effect.transform.position = position;
		effect.transform.localScale = Vector3.one * Coordinate.sizeX * blockSize;
		effect.name = "colorStoneSlabCrash";
		effect.Play(color);
	}

	public static void StoneSlabCrash(Vector3 position, int life)
	{
		StoneSlabCrashHandler effect = Widget.Create<StoneSlabCrashHandler>();
		effect.transform.position = position;
		effect.transform.localScale = Vector3.one * Coordinate.sizeX * blockSize;
		effect.name = "stoneSlabCrash";
		effect.Play(life);
	}

	public static void BombCrash(Vector3 position, BlockItem itemType)
	{
		// Unlike most helpers here, this one reuses an instance from the pool named
		// "BombCrashPool" instead of creating a new one.
		BombCrashPoolHandler effect = BMPool.GetItem<BombCrashPoolHandler>("BombCrashPool", null);
		effect.transform.position = position;
		effect.transform.localScale = Vector3.one * Coordinate.sizeX * blockSize;
		effect.name = "bombCrashCrush";
		effect.Play(itemType);
	}

	public static void RocketCrash(Point point, Vector3 position, BlockItem itemType, bool useItem=false)
	{
		RocketCrashHandler effect = Widget.Create<RocketCrashHandler>();
		effect.transform.position = position;
		effect.transform.localScale = Vector3.one * Coordinate.sizeX * blockSize;
		effect.name = "rocketCrash";
		effect.Play(point, itemType, useItem);
	}

	public static void DrillCrash(Vector3 position)
	{
		DrillCrashHandler effect = Widget.Create<DrillCrashHandler>();
		effect.transform.position = position;
		effect.transform.localScale = Vector3.one * Coordinate.sizeX * blockSize;
		// Positions left of x = 0 get a 180 degree turn about the Y axis, which mirrors the drill
		// effect horizontally; positions at or right of zero keep the default facing.
		effect.transform.localRotation = Quaternion.Euler(0, position.x < 0 ? 180 : 0, 0);
		effect.name = "drillCrash";		
		effect.Play();
	}

	public static void MagicBallCrash(Vector3 position)
	{
		MagicBallCrashHandler effect = Widget.Create<MagicBallCrashHandler>();
		effect.transform.position = position;
		effect.transform.localScale = Vector3.one * Coordinate.sizeX * blockSize;
		effect.name = "magicBallCrash";
		effect.Play();
	}	

	public static void ShellCrash(Vector3 position, string soundName)
	{
		ShellCrashHandler effect = Widget.Create<ShellCrashHandler>();
		effect.transform.position = position;
		effect.transform.localScale = Vector3.one * Coordinate.sizeX * blockSize;
		effect.name = "shellCrash";
		effect.Play(soundName);
	}

	public static void WaterCrash(Vector3 position)
	{
		WaterCrashHandler effect = Widget.Create<WaterCrashHandler>();
		effect.transform.position = position;
		effect.transform.localScale = Vector3.one * Coordinate.sizeX * blockSize;
		effect.name = "waterCrash";
		effect.Play();
	}

	public static void TreasureChestCrash(Vector3 position, string soundName)
	{
		TreasureChestCrashHandler effect = Widget.Create<TreasureChestCrashHandler>();
		effect.transform.position = position;
		effect.transform.localScale = Vector3.one * Coordinate.sizeX * blockSize;
		effect.name = "treasureChestCrash";
		effect.Play(soundName);
	}		

	public static void IceCrash(Vector3 position)
	{
		IceCrashHandler effect = Widget.Create<IceCrashHandler>();
		effect.transform.position = position;
		effect.transform.localScale = Vector3.one * Coordinate.sizeX * blockSize;
		effect.name = "iceCrash";
		effect.Play();
	}		

	public static void CubeCrash(Vector3 cubePos, Vector3 targetPos, float delay)
	{
		CubeCrashPoolHandler effect = BMPool.GetItem<CubeCrashPoolHandler>("CubeCrashPool", null);
		// The beam sits at the cube position, with z lowered by 9 because Vector3.back is (0, 0,
		// -1).
		effect.transform.position = cubePos + Vector3.back * 9;					
		// Atan2 of cube minus target gives the angle of the vector pointing from the target back
		// to the cube; adding 90 makes the effect's local +Y axis point toward the target. With
		// the cube at (0, 2) and the target at (0, 0), the angle is 90, the rotation is 180 and
		// local +Y points straight down.
		float angle = Mathf.Rad2Deg * Mathf.Atan2(cubePos.y - targetPos.y, cubePos.x - targetPos.x);
		effect.transform.localRotation = Quaternion.Euler(0, 0, angle + 90);
		// Both vectors are struct copies, so zeroing z here does not affect the caller; it keeps
		// the distance within the XY plane.
		cubePos.z = 0;
		targetPos.z = 0;
		float distance = Vector3.Distance(cubePos, targetPos);
		// The current scale is copied and its y is set to the beam length, for example 2 for the
		// points above.
		Vector3 localScale = effect.transform.localScale; localScale.y = distance;
		// The object starts at zero scale, and Play receives the stretched scale together with the
		// delay.
		effect.transform.localScale = Vector3.zero;
		effect.name = "cubeCrash";
		effect.Play(localScale, delay);

		CubeBallCrashHandler ballEffect = Widget.Create<CubeBallCrashHandler>();
		// targetPos already has z = 0 at this point, so the ball always ends up at z = -9,
		// whatever z the caller passed.
		ballEffect.transform.position = targetPos + Vector3.back * 9;		
		ballEffect.name = "cubeBallAnimation";
		ballEffect.Play(delay);
	}

	public static void PouchCrash(Vector3 position, GameObject pouch)
	{
		// Pouch effects come from the "PouchPool" pool, and Play receives the pouch object itself.
		PouchPoolHandler effect = BMPool.GetItem<PouchPoolHandler>("PouchPool", null);
		effect.transform.position = position;
		effect.transform.localScale = Vector3.one * Coordinate.sizeX * blockSize;
		effect.name = "pouchCrash";
		effect.Play(pouch);
	}

	public static void WoodCrush(Vector3 position)
	{
		WoodCrashHandler effect = Widget.Create<WoodCrashHandler>();
		effect.transform.position = position;
		effect.transform.localScale = Vector3.one * Coordinate.sizeX * blockSize;
		effect.name = "woodCrush";
		// Wood effects always pass true to Play; there is no parameter for turning this off.
		effect.Play(true);
	}

	public static void TimeBombOver(Vector3 position)
	{
		TimeBombOverHandler effect = Widget.Create<TimeBombOverHandler>();
		effect.transform.position = position;
		effect.transform.localScale = Vector3.one * Coordinate.sizeX * blockSize;
		effect.name = "timeBombOver";
		effect.Play();
	}	

	public static void BonusTime(Vector3 startPosition, Vector3 endPosition)
	{
		BonusTimeHandler effect = Widget.Create<BonusTimeHandler>();
		effect.transform.position = startPosition;
		effect.transform.localScale = Vector3.one * Coordinate.sizeX * blockSize;
		effect.name = "bonusTime";
		effect.Play(startPosition, endPosition);
	}	

	public static void MirrorChange(Vector3 position, GameObject mirrorObj, bool isShowMouse)
	{
		// Mirror effects are pooled, and Play receives the mirror object and the isShowMouse flag
		// unchanged.
		MirrorPoolHandler effect = BMPool.GetItem<MirrorPoolHandler>("MirrorPool", null);
		effect.transform.position = position;
		effect.transform.localScale = Vector3.one * Coordinate.sizeX * blockSize;
		effect.name = "mirrorChange";
		effect.Play(mirrorObj, isShowMouse);
	}	

	public static void TrapChange(Vector3 position, GameObject trapObj, bool isOpen)
	{
		TrapPoolHandler effect = BMPool.GetItem<TrapPoolHandler>("TrapPool", null);
		effect.transform.position = position;
		// This uses layerSize instead of blockSize, so for the same sizeX the trap is 0.86/0.85
		// the size of a block effect.
		effect.transform.localScale = Vector3.one * Coordinate.sizeX * layerSize;
		effect.name = "trapChange";
		effect.Play(trapObj, isOpen);
	}	

	public static void DustChange(Vector3 startPosition, Vector3 endPosition)
	{
		// The dust effect starts at startPosition, and Play also receives both endpoints of its
		// path.
		DustPoolHandler effect = BMPool.GetItem<DustPoolHandler>("DustPool", null);
		effect.transform.position = startPosition;
		// Dust and jam effects take the full cell size with no reduction factor.
		effect.transform.localScale = Vector3.one * Coordinate.sizeX;
		effect.name = "dustChange";
		effect.Play(startPosition, endPosition);
	}		

	public static void MevilTouch(Vector3 position)
	{
		MevilFingerHandler effect = Widget.Create<MevilFingerHandler>();
		effect.transform.position = position;
		// The finger effect keeps unit scale, so it does not change with the board's cell size.
		effect.transform.localScale = Vector3.one;
		effect.name = "mevilFinger";
		effect.Play();
	}		

	public static void JamCrash(Vector3 position)
	{
		JamCrashHandler effect = Widget.Create<JamCrashHandler>();
		effect.transform.position = position;
		effect.transform.localScale = Vector3.one * Coordinate.sizeX;
		effect.name = "jamCrash";
		effect.Play();
	}	

	public static void JamCreate(Vector3 position)
	{
		JamCreateHandler effect = Widget.Create<JamCreateHandler>();
		effect.transform.position = position;
		effect.transform.localScale = Vector3.one * Coordinate.sizeX;
		effect.name = "jamCreate";
		effect.Play();
	}
}
