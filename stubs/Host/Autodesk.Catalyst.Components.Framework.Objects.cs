// Stand-in for the platform's application object and transaction manager; not the real API.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public partial class Application : IApplication
    {
        public ApplicationEvents ApplicationEvents { get; } = new ApplicationEvents();
        public EventManager EventManager { get; } = new EventManager();
        public ServiceManager ServiceManager { get; } = new ServiceManager();
        public CommandManager CommandManager { get; } = new CommandManager();
        public ControlManager ControlManager { get; } = new ControlManager();
        public HotKeyManager HotKeyManager { get; } = new HotKeyManager();
        public CommandLineManager CommandLineManager { get; set; }
        public Document ActiveDocument { get; set; }
        public ThemeSetting Theme { get; set; }
        public bool IsInitialized { get; private set; }

        public void Initialize()
        {
            IsInitialized = true;
        }

        public void Terminate()
        {
            IsInitialized = false;
        }
    }

    public partial class TransactionManager
    {
    }

    public partial class Window
    {
        public Window(Application application)
        {
            Application = application;
        }

        public Application Application { get; }
        public Document Document { get; set; }
        public Cursor Cursor { get; set; }
        public Size Size { get; private set; }

        public void Resize(Size size)
        {
            Size = size;
        }

        public void Paint()
        {
        }

        public void OnRenderRequestPended()
        {
        }

        public Bitmap CreateImage(int width, int height)
        {
            return new Bitmap(width, height);
        }

        public void SizeInPlaceTextBox(int nType, int cx, int cy)
        {
        }
    }

    public partial class Document
    {
        public bool IsDrawSuspended { get; private set; }

        public void DrawSuspend()
        {
            IsDrawSuspended = true;
        }

        public void DrawResume(bool redraw)
        {
            IsDrawSuspended = false;
        }
    }

    public partial class Command
    {
        public object ExecutedArgument { get; private set; }

        public void Execute(object argument)
        {
            ExecutedArgument = argument;
        }
    }

    public partial class CommandCollection
    {
        private readonly Dictionary<string, Command> mCommands = new Dictionary<string, Command>();

        public Command this[string name]
        {
            get
            {
                Command command;
                mCommands.TryGetValue(name, out command);
                return command;
            }
            set { mCommands[name] = value; }
        }
    }

    public partial class CommandManager
    {
        public CommandCollection Commands { get; } = new CommandCollection();
    }

    public partial class ControlManager
    {
        public bool IsDropDownControlOpened { get; set; }
    }

    public partial class HotKeyAssignment
    {
        public string CommandId { get; set; }
    }

    public partial class HotKeyManager
    {
        public Dictionary<Keys, HotKeyAssignment> HotKeyAssignments { get; } = new Dictionary<Keys, HotKeyAssignment>();
        public HotKeyAssignment LastHotKeyDown { get; private set; }
        public HotKeyAssignment LastHotKeyUp { get; private set; }

        public bool HotKeyDown(HotKeyAssignment assignment)
        {
            LastHotKeyDown = assignment;
            return false;
        }

        public bool HotKeyUp(HotKeyAssignment assignment)
        {
            LastHotKeyUp = assignment;
            return false;
        }
    }

    public partial class Storyboard
    {
        public List<SequenceEntry> Entries { get; } = new List<SequenceEntry>();
    }

    public partial class SequenceEntry
    {
    }

    public partial class StoryboardSequenceEntry : SequenceEntry
    {
        public Storyboard Storyboard { get; set; }
    }

    public partial class SnapshotSequenceEntry : SequenceEntry
    {
        public Snapshot Snapshot { get; set; }
    }

    public partial class TransitionSequenceEntry : SequenceEntry
    {
        public Transition Transition { get; set; }
    }

    public partial class Snapshot
    {
        public bool Visible { get; set; } = true;
        /// <summary>The traits the snapshot sets, per component instance.</summary>
        public Dictionary<ComponentInstance, List<ITrait>> Traits { get; } = new Dictionary<ComponentInstance, List<ITrait>>();
    }

    public partial class Transition
    {
        public double Duration { get; set; }
    }
}
