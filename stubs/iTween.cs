// Stand-in for iTween's camera fade: nothing is drawn here; each fade prints its amount and time.
using System;
using System.Collections;

public class iTween {
    public static void CameraFadeAdd() { }

    public static void CameraFadeTo(Hashtable args) {
        Console.WriteLine("camera fade to " + args["amount"] + " in " + args["time"] + " s");
    }

    public static Hashtable Hash(params object[] args) {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }
}
