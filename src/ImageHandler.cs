/// <summary>
/// A callback taking no arguments and returning nothing, combinable as multicast.
/// </summary>
public delegate void ImageHandler();
