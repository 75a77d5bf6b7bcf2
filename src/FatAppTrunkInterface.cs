/*
 * Reference-counts clients of a Java class reached through FatApp_AndroidJava and forwards start,
 * pause and shutdown to its static methods. The first clientAwake passes the Unity player class
 * and activity to p, clientPause forwards to q only on a real state change, and the last
 * clientDestroy calls r.
 */
using UnityEngine;

using ElneRex;

public class FatAppTrunkInterface
{
    private static int gNumClients = 0;
    private static bool gResumed = false;

    private static AndroidJavaClass getTrunk()
    {
        AndroidJavaClass trunk = FatApp_AndroidJava.NewAndroidJavaClass("com.elnerex.fatapptrunk.a");
        return trunk;
    }

    public static void clientAwake()
    {
        if ( gNumClients++ == 0 )
        {       
            AndroidJavaClass trunk = getTrunk();
            AndroidJavaClass playerClass = FatApp_AndroidJava.GetUnityPlayerClass();
            AndroidJavaObject activity = FatApp_AndroidJava.GetCurrentActivity();

            trunk.CallStatic( "p", new object[]{playerClass, activity} );
            gResumed = true;
        }
    }

    public static void clientPause( bool pauseStatus )
    {
        // gResumed equal to pauseStatus means the state flips, for example resumed and now
        // pausing; repeated calls with the same status are dropped.
        if( gResumed == pauseStatus && gNumClients > 0 )
        {
            gResumed = !pauseStatus;

            AndroidJavaClass trunk = getTrunk();
            trunk.CallStatic( "q", new object[]{pauseStatus} );
        }
    }

    public static void clientDestroy()
    {
        if( --gNumClients == 0 )
        {
            AndroidJavaClass trunk = getTrunk();

            if( gResumed )
            {
                gResumed = false;
                trunk.CallStatic( "q", new object[]{false} );
            }

            trunk.CallStatic( "r" );
        }
    }
}
