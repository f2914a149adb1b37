using UnityEngine;
using LostPolygon.AndroidBluetoothMultiplayer;

public class LocalMultiPlayer {



    public static int sessionId = UnityEngine.Random.Range(100,999);

    public static void resetSessionId( )
    {
        sessionId = UnityEngine.Random.Range(100, 999);
    }

    public static void advertiseCurrentDevice()
    {
        
    }

    public static void stopAdvertising()
    {

#if UNITY_ANDROID && !UNITY_EDITOR
        if (AndroidBluetoothMultiplayer.GetIsBluetoothEnabled())
        {
            AndroidBluetoothMultiplayer.StopListening();
        }
#endif
    }


    //--------------Common result checks -----------/
    public static string getLocalPeerId( )
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        if (AndroidBluetoothMultiplayer.GetIsBluetoothEnabled())
        {
            
            if (AndroidBluetoothMultiplayer.GetCurrentDevice() != null)
            {
                return AndroidBluetoothMultiplayer.GetCurrentDevice().Address;
            }
            return "Local";
        }
#endif
        return "Local";
    }

    public static string getLocalPeerName()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        if (AndroidBluetoothMultiplayer.GetIsBluetoothEnabled())
        {
            if (AndroidBluetoothMultiplayer.GetCurrentDevice() == null)
            {
                AndroidBluetoothMultiplayer.RequestEnableBluetooth();
                return string.Empty;
            }
            Debug.Log("current device "+AndroidBluetoothMultiplayer.GetCurrentDevice());
            return AndroidBluetoothMultiplayer.GetCurrentDevice().Name;
        }
      

#endif
        return "User";
    }

    public static void disconnectAndEndSession()
    {
        Debug.Log("disconnect and end sessin");
#if UNITY_ANDROID && !UNITY_EDITOR
        if (AndroidBluetoothMultiplayer.GetIsBluetoothEnabled())
        {
            AndroidBluetoothMultiplayer.StopDiscovery();
            AndroidBluetoothMultiplayer.Stop();
        }
#endif
        if (Network.peerType != NetworkPeerType.Disconnected)
        {
            Network.Disconnect();
        }
    }
}//end of class
