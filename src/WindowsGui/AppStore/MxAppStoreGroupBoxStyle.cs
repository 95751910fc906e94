/*
 * Lists the two layouts an App Store group box can use: list or tile.
 */
namespace Zenranix.Modeler.WindowsGui.AppStore
{
    public enum MxAppStoreGroupBoxStyle
    {
        List,
        Tile
    }
}
