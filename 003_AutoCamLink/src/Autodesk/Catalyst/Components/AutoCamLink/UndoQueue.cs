/*
 * Defines an UndoQueue class with no state and a constructor that does nothing.
 */
namespace Autodesk.Catalyst.Components.AutoCamLink
{
    public class UndoQueue
    {
        public UndoQueue()
        {
        }
    }
}
