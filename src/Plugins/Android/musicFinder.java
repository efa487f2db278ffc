package com.Dradevia.Visualizer;

import android.content.ContentResolver;
import android.database.Cursor;
import android.provider.MediaStore;

import java.util.ArrayList;

/**
 * Lists a column of the phone's music for FileBrowser.
 */
public class musicFinder {

	/**
	 * The column numbers follow the projection: 0 path, 1 artist, 2 title, 3 length in ms, 4 id.
	 * Rows come in id order, so every call lists the songs in the same order.
	 */
	public static String[] prepare(int column, ContentResolver resolver) {
		String[] projection = { MediaStore.Audio.Media.DATA, MediaStore.Audio.Media.ARTIST,
			MediaStore.Audio.Media.TITLE, MediaStore.Audio.Media.DURATION, MediaStore.Audio.Media._ID };
		Cursor cursor = resolver.query(MediaStore.Audio.Media.EXTERNAL_CONTENT_URI, projection,
			MediaStore.Audio.Media.IS_MUSIC + " != 0", null, MediaStore.Audio.Media._ID);
		ArrayList<String> values = new ArrayList<String>();
		while (cursor.moveToNext()) {
			values.add(cursor.getString(column));
		}
		cursor.close();
		return values.toArray(new String[0]);
	}
}
