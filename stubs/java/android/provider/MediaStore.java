// Stand-in for Android's MediaStore (not Android's code): the names that the game's plug-in uses.
package android.provider;

import android.net.Uri;

public class MediaStore {
    public static class Audio {
        public static class Media {
            public static final Uri EXTERNAL_CONTENT_URI = new Uri("content://media/external/audio/media");
            public static final String _ID = "_id";
            public static final String DATA = "_data";
            public static final String TITLE = "title";
            public static final String ARTIST = "artist";
            public static final String DURATION = "duration";
            public static final String IS_MUSIC = "is_music";
        }
    }
}
