// Stand-in for Android's Activity (not Android's code): only what the game calls.
package android.app;

import android.content.ContentResolver;

public class Activity {
    private final ContentResolver resolver = new ContentResolver();

    public ContentResolver getContentResolver() {
        return resolver;
    }
}
