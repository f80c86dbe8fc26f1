/*
 * Works out world-space Y positions for laying out UI above a bottom ad banner. The screen bottom
 * is taken as minus half the view height, which assumes a camera centred on world Y 0.
 * GetBannerPositionY is the base value that the other methods measure or place from.
 */
using UnityEngine;

public static class JewelBannerAnchor {

	private static bool isSet = false;
	private static Vector2 screenSize = Vector2.zero;
	private static float bannerHeightToWorldPointY = 0f;

	public static float GetBannerPositionY(){
		// Camera size and banner height are read once and cached, but the ad-free check below runs
		// on every call. Example: with an orthographic view 10 units high and a banner a tenth of
		// the screen, the result is -4, or -5 when ad-free.
		if (!isSet) {
			screenSize = GetScreenSize2 ();

			int bannerHeightInPixel = AdManager.GetBannerHeightInPixel();
			bannerHeightToWorldPointY = Camera.main.ScreenToWorldPoint (new Vector3 (0, bannerHeightInPixel, 0)).y + (screenSize.y / 2);

			isSet = true;
		}

		if (PriveLio.Store.UncleBill.IsRich || PriveLio.Wallet.GetItemCount ("adfree") > 0) {
			return -Mathf.Abs (screenSize.y) / 2f;
		} else {
			return -Mathf.Abs (screenSize.y) / 2f + bannerHeightToWorldPointY;
		}
	}

	public static Vector2 GetScreenSize(){
		Vector3 bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Camera.main.nearClipPlane));
		Vector3 topRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane));
		// Raising the bottom edge to the banner top makes the height the space left above the
		// banner.
		bottomLeft.y = GetBannerPositionY ();

		return new Vector2(topRight.x - bottomLeft.x, topRight.y - bottomLeft.y);
	}

	public static Vector2 GetScreenSize2(){
		Vector3 bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Camera.main.nearClipPlane));
		Vector3 topRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane));

		return new Vector2(topRight.x - bottomLeft.x, topRight.y - bottomLeft.y);
	}

	public static float GetWidgetInterval(GameObject topMask, GameObject bottomMask, float originalwidgetInterval){
		float height = Mathf.Abs(topMask.transform.localPosition.y - 2) + Mathf.Abs(bottomMask.transform.localPosition.y);
		// Fits as many slots as the original spacing allows, plus one, then spreads them evenly.
		// Height 10 and spacing 3 give 3 lines and a spacing of 2.5.
		int maxLine = (int)(height / originalwidgetInterval);
		return (height / (maxLine+1));
	}

	public static void SetBottomPosition(GameObject bottom){
		float bannerPosY = GetBannerPositionY ();
		bottom.transform.localPosition = new Vector3 (bottom.transform.localPosition.x, bannerPosY, bottom.transform.localPosition.z);
	}
}
