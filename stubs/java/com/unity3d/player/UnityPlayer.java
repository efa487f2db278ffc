// Stand-in for Unity's Android player (not its code): holds the running activity.
package com.unity3d.player;

import android.app.Activity;

public class UnityPlayer {
    public static Activity currentActivity = new Activity();
}
