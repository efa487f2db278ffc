// Stand-in for Android's Cursor (not Android's code): only what the game calls.
package android.database;

public interface Cursor {
    boolean moveToNext();

    String getString(int columnIndex);

    void close();
}
