/*
 * Checks that the cursor entering and leaving a native child frame fires the platform's mouse
 * enter and leave events with the cursor position. The test runs in the partial StandardHostTests
 * class, so its constructor has already installed the host application and the child frame comes
 * from NewChildFrame.
 */
extern alias UIHosts;
// H2: the cursor entering and leaving a child frame reaches the platform's mouse event listeners.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Events;
using Xunit;
using CPoint = UIHosts::CPoint;
using CStandardHostChildFrameInterop = UIHosts::Autodesk.Catalyst.UI.Hosts.CStandardHostChildFrameInterop;

namespace Tests.StandardHost
{
    public unsafe partial class StandardHostTests
    {
        [Fact]
        public void H2_MouseEnterAndLeaveFromTheChildFrame()
        {
            CStandardHostChildFrameInterop* frame = NewChildFrame();
            List<string> fired = new List<string>();
            MouseEvents events = App.EventManager.MouseEvents;
            // The enter entry records whether the sender is the platform window behind the frame;
            // the leave entry records only the location.
            events.OnMouseEventEnter += context => fired.Add("enter " + context.MouseEventArgs.Location + " " + (context.Sender == WindowOf(frame)));
            events.OnMouseEventLeave += context => fired.Add("leave " + context.MouseEventArgs.Location);

            frame->OnMouseEnter(0, new CPoint { x = 5, y = 6 });
            frame->OnMouseLeave(0, new CPoint { x = 7, y = 8 });

            // Locations appear in System.Drawing.Point's text form, and "True" shows that the
            // enter event came from the frame's own window.
            Assert.Equal(new[] { "enter {X=5,Y=6} True", "leave {X=7,Y=8}" }, fired);
        }
    }
}
