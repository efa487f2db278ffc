// Stand-in for Android's ContentResolver on a stand-in phone (not Android's code): a query lists
// the WAV files in the phone's music folder, named by the environment variable PHONE_MUSIC
// (default ~/Music), in name order, all of them counted as music. Its columns: _data the path,
// title the file name without extension, duration in ms read from the file, _id the row's
// number from 1, artist "<unknown>". The selection and sort order are not read.
package android.content;

import android.database.Cursor;
import android.net.Uri;
import java.io.File;
import java.util.ArrayList;
import java.util.Arrays;
import java.util.List;
import javax.sound.sampled.AudioFileFormat;
import javax.sound.sampled.AudioSystem;

public class ContentResolver {
    public Cursor query(Uri uri, String[] projection, String selection, String[] selectionArgs, String sortOrder) {
        String folder = System.getenv("PHONE_MUSIC");
        File[] files = new File(folder != null ? folder : System.getProperty("user.home") + "/Music").listFiles();
        if (files == null) files = new File[0];
        Arrays.sort(files);
        List<String[]> rows = new ArrayList<>();
        for (File file : files) {
            String name = file.getName();
            if (!name.toLowerCase().endsWith(".wav")) continue;
            long duration;
            try {
                AudioFileFormat format = AudioSystem.getAudioFileFormat(file);
                duration = (long) (format.getFrameLength() * 1000L / format.getFormat().getFrameRate());
            } catch (Exception e) {
                continue;
            }
            String[] row = new String[projection.length];
            for (int i = 0; i < projection.length; i++) {
                switch (projection[i]) {
                    case "_data": row[i] = file.getAbsolutePath(); break;
                    case "title": row[i] = name.substring(0, name.length() - 4); break;
                    case "duration": row[i] = String.valueOf(duration); break;
                    case "_id": row[i] = String.valueOf(rows.size() + 1); break;
                    default: row[i] = "<unknown>";
                }
            }
            rows.add(row);
        }
        return new Cursor() {
            private int position = -1;

            public boolean moveToNext() {
                return ++position < rows.size();
            }

            public String getString(int columnIndex) {
                return rows.get(position)[columnIndex];
            }

            public void close() {
            }
        };
    }
}
