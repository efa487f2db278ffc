// Stand-in for Android's Uri (not Android's code): an address, nothing more.
package android.net;

public class Uri {
    private final String address;

    public Uri(String address) {
        this.address = address;
    }

    public String toString() {
        return address;
    }
}
