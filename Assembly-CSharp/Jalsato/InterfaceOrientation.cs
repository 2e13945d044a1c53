/*
 * Names the four interface orientations a device screen can take.
 */
namespace Jalsato
{
    /// <summary>
    /// (支援端末：iOS) 端末のインターフェイスオリエンテーションです。
    /// </summary>
    public enum InterfaceOrientation
    {
        Portrait,
        PortraitUpsideDown,
        LandscapeLeft,
        LandscapeRight
    }
}
