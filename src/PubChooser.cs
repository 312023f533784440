/*
 * Classifies the device as a phone, small tablet or big tablet from screen size and dpi. A device
 * must count as a tablet before the width test can make it a big tablet.
 */
using UnityEngine;

public static class PubChooser {

    public enum DeviceType { BigTablet, SmallTablet, Phone }

    private static float tabletMoPubSize = 728;

    public static DeviceType getDeviceType() {

        if(isTablet()) {
            if(isBigTablet()) {
                return DeviceType.BigTablet;
            }
            else {
                return DeviceType.SmallTablet;
            }
        }

        return DeviceType.Phone;

    }

    public static bool isBigTablet() {
        try {
            float minSize = Screen.width;

            // At 320 dpi the density is 2, so the width must reach 728*2=1456 pixels.
            float density = Screen.dpi / 160f;
            return minSize >= tabletMoPubSize * density;
        }
        catch(System.Exception) {
            return false;
        }
    }

    public static bool isTablet() {
        try {
            float wInches = Screen.width / Screen.dpi;
            float hInches = Screen.height / Screen.dpi;
            // A 1080x1920 screen at 440 dpi measures about 5.0 inches diagonally, so it counts as
            // a phone.
            double screenInches = Mathf.Sqrt(wInches * wInches + hInches * hInches);
            if (screenInches >= 6) {
                return true;
            } else {
                return false;
            }
        } catch (System.Exception) {
            return false;
        }
    }

}
