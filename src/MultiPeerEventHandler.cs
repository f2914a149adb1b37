/*
 * A callback that receives one parsed message as a dictionary.
 */
using System.Collections;

public delegate void MultiPeerEventHandler(IDictionary message);
