/*
 * Pairs an integer index with a Characteristic instance, nothing more.
 */
namespace GATTBrowser
{
    public class CharacteristicOpenedWindow
    {
        public int index { set; get; }
        public Characteristic instance { set; get; }

    }
}
