/*
 * A callback receiving one operation message as a parsed dictionary.
 */
using System.Collections;

public delegate void MultiPeerOperationHandler(IDictionary message);
