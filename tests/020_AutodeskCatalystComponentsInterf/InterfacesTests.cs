/*
 * Checks the interface-layer types through small nested stubs that implement only what each class
 * under test touches: how ActionTypeManager maps trait types to action types, the handler calls
 * ProgressAndAbort makes and in what order, how a Style saves, loads, clones and swaps its asset,
 * when evaluation-network events fire, and two resource strings. Each test class builds its own
 * doubles, and the tests share no state apart from the static Style.DEFAULT_DISPLAYNAME.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Xunit;
using Versions = Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.RegisteredTypeVersions.Style;

namespace Tests.Interfaces
{
    /// <summary>
    /// The trait-type and owner stubs are empty marker types, so identity by reference is all the
    /// manager can compare them by.
    /// </summary>
    public class ActionTypeManagerTests
    {
        class TraitType : ITraitType { }
        class Owner : IActionOwner { }
        /// <summary>
        /// Type and Owner are settable, so one trait type can be paired with an IActionOwner or a
        /// plain object to test recognition.
        /// </summary>
        class TestTrait : ITrait
        {
            public ITraitType Type { get; set; }
            public object Owner { get; set; }
            public object Value { get; set; }
        }
        class TestActionType : ActionType
        {
            /// <summary>
            /// Each trait type passed in is registered with the base ActionType, so RegisterType on
            /// the manager learns every one of these mappings.
            /// </summary>
            public TestActionType(params ITraitType[] types) : base("Test", "Test") { foreach (var t in types) RegisterTraitType(t); }
            /// <summary>
            /// Returns null because no test here asks for an action instance.
            /// </summary>
            public override Autodesk.Catalyst.Components.Interfaces.Actions.Action NewInstance(IActionOwner owner) { return null; }
        }

        [Fact]
        public void RegisteredTraitIsRecognizedAndQueriedUntilUnregistered()
        {
            var traitType = new TraitType();
            var actionType = new TestActionType(traitType);
            var manager = new ActionTypeManager();
            manager.RegisterType(actionType);

            // Recognition needs both a registered trait type and an IActionOwner owner; the same
            // trait type with a plain object owner is refused on the next line.
            Assert.True(manager.IsRecognizedTrait(new TestTrait { Type = traitType, Owner = new Owner() }));
            Assert.False(manager.IsRecognizedTrait(new TestTrait { Type = traitType, Owner = new object() }));
            // Query on a trait hands back the registered action type object itself, not a copy or
            // a wrapper.
            Assert.Same(actionType, manager.Query(new TestTrait { Type = traitType }));

            manager.UnregisterType(actionType);
            // After unregistering, a query by the trait type alone finds nothing, so the mapping
            // is fully removed.
            Assert.Null(manager.Query(traitType));
        }

        [Fact]
        public void ATraitTypeMapsToOneActionTypeOnly()
        {
            var traitType = new TraitType();
            var manager = new ActionTypeManager();
            manager.RegisterType(new TestActionType(traitType));
            // Two action types claim the same trait type instance; the second registration throws
            // ArgumentException, so a trait type belongs to at most one action type.
            Assert.Throws<ArgumentException>(() => manager.RegisterType(new TestActionType(traitType)));
        }
    }

    public class ProgressAndAbortTests
    {
        /// <summary>
        /// Records each callback's name in Calls in the order it arrives, so the tests can compare
        /// the exact sequence ProgressAndAbort produces.
        /// </summary>
        class Handler : IProgressAndAbortHandler
        {
            public List<string> Calls = new List<string>();
            public AbortInformation Aborted;
            public event EventHandler OnUserCancel;
            /// <summary>
            /// Raises OnUserCancel as a user pressing cancel would; ProgressAndAbort has to be
            /// subscribed by then.
            /// </summary>
            public void Cancel() { OnUserCancel(this, EventArgs.Empty); }
            public void OnBeginProgressReporting(ProgressAndAbortSettings settings) { Calls.Add("begin"); }
            public void OnShowDialog() { Calls.Add("show"); }
            public void OnProgressReport(ProgressReport report) { Calls.Add("report"); }
            public void OnEndProgressReport() { Calls.Add("end"); }
            /// <summary>
            /// Keeps the abort info it was handed and returns None, so the test can check what was
            /// passed.
            /// </summary>
            public UserOperationResult OnAbort(AbortInformation abortInfo) { Aborted = abortInfo; Calls.Add("abort"); return UserOperationResult.None; }
        }

        [Fact]
        public void UserCancelIsReportedOnceWhenTheOperationAborts()
        {
            var handler = new Handler();
            var progress = new ProgressAndAbort(handler);
            // The expected sequence shows that beginning with real settings makes two handler
            // calls, "begin" and then "show".
            progress.BeginProgressReporting(new ProgressAndAbortSettings());
            progress.SendProgressReport(progress.ProgressReport);
            // A user cancel alone fills AbortInfo with the UserCancel type and a non-empty title
            // before Abort is called.
            handler.Cancel();
            Assert.Equal(ProgressAbortType.UserCancel, progress.AbortInfo.AbortType);
            Assert.False(string.IsNullOrEmpty(progress.AbortInfo.Title));

            // Abort is called twice, but the expected sequence holds a single "abort", so the
            // handler hears about the abort only once.
            progress.Abort();
            progress.Abort();
            progress.EndProgressReporting();
            Assert.Equal(new[] { "begin", "show", "report", "abort", "end" }, handler.Calls);
            // Ending progress reporting clears the pending abort info.
            Assert.Null(progress.AbortInfo);
        }

        [Fact]
        public void NullSettingsBeginNothingAndAbortWithoutInfoDoesNothing()
        {
            var handler = new Handler();
            var progress = new ProgressAndAbort(handler);
            // Null settings start no reporting; with no abort pending, Abort makes no handler call
            // and Canceled stays false.
            progress.BeginProgressReporting(null);
            progress.Abort();
            Assert.Empty(handler.Calls);
            Assert.False(progress.Canceled);
        }
    }

    public class StyleTests
    {
        /// <summary>
        /// Providers are told apart by UniqueIdentifier, which the asset-change test relies on.
        /// </summary>
        class Provider : IStorageProvider { public string UniqueIdentifier { get; set; } }
        class Asset : IStyleAsset { public IStorageProvider StyleProvider { get; set; } }
        class Activation : IRegisteredTypeActivationContext { public IStorageProvider StorageProvider { get; set; } }
        /// <summary>
        /// Weight is state of the subclass only, used to show that Clone reaches CopyFrom.
        /// </summary>
        class TestStyle : Style
        {
            public int Weight;
            public TestStyle(IStyleAsset asset, string name) : base(asset, name, "description") { }
            public TestStyle(IRegisteredTypeActivationContext context) : base(context) { }
            public override bool HasAttribute(ITraitType type) { return false; }
            public override bool GetAttributeValue<T>(ITrait referenceTrait, out Trait<T> result) { result = null; return false; }
            /// <summary>
            /// The source is cast to TestStyle, so CopyFrom must only be given styles of this type.
            /// </summary>
            public override void CopyFrom(Style sourceStyle) { Weight = ((TestStyle)sourceStyle).Weight; }
            public override string CollectionName { get { return "Test"; } }
            public override IStyleHandle CreateStyleHandle(IStorageProvider provider) { return null; }
            /// <summary>
            /// New instances are named DEFAULT_DISPLAYNAME, which is why a clone reads "Standard"
            /// rather than the source's name.
            /// </summary>
            protected override Style NewInstance(IStyleAsset asset) { return new TestStyle(asset, DEFAULT_DISPLAYNAME); }
        }

        static Asset NewAsset(string id) { return new Asset { StyleProvider = new Provider { UniqueIdentifier = id } }; }

        [Fact]
        public void SavedStyleLoadsBackWithItsIdentity()
        {
            var style = new TestStyle(NewAsset("a"), "Bold");
            var stream = new StorageStream();
            // Save and Load use the same StorageObjectIdentified version, so name, description and
            // StyleId must all survive the round trip.
            style.Save(new StorageContext(stream, (ulong)Versions.StorageObjectIdentified));

            // A style built from an activation context with no provider starts empty, and
            // everything it ends up with comes from the stream.
            var loaded = new TestStyle(new Activation());
            loaded.Load(new StorageContext(stream, (ulong)Versions.StorageObjectIdentified));
            Assert.Equal("Bold", loaded.DisplayName);
            Assert.Equal("description", loaded.Description);
            Assert.Equal(style.StyleId, loaded.StyleId);
        }

        [Fact]
        public void InitialVersionIsReadWithoutBaseBlock()
        {
            var stream = new StorageStream();
            var id = Guid.NewGuid();
            // Only the two keys of the initial layout are written by hand; loading under
            // Versions.Initial must read them without expecting the block that later versions
            // write.
            stream.SaveGuid("UniqueId", id);
            stream.SaveString("DisplayName", "Old");
            var loaded = new TestStyle(new Activation());
            loaded.Load(new StorageContext(stream, (ulong)Versions.Initial));
            Assert.Equal("Old", loaded.DisplayName);
            Assert.Equal(id, loaded.StyleId);
        }

        [Fact]
        public void CloneCopiesSubclassStateAndAssetChangeKeepsSameProvider()
        {
            var asset = NewAsset("a");
            var style = new TestStyle(asset, "Bold") { Weight = 3 };
            // The clone takes Weight 3 through CopyFrom, takes "Standard" from NewInstance and
            // gets a StyleId of its own.
            var clone = (TestStyle)style.Clone(NewAsset("b"));
            Assert.Equal(3, clone.Weight);
            Assert.Equal("Standard", clone.DisplayName);
            Assert.NotEqual(style.StyleId, clone.StyleId);

            var provider = style._StorageProvider;
            // An asset whose provider has the same identifier "a" leaves the existing provider
            // object in place; only the asset with "c" swaps it.
            style.ChangeStyleAsset(NewAsset("a"));
            Assert.Same(provider, style._StorageProvider);
            var other = NewAsset("c");
            style.ChangeStyleAsset(other);
            Assert.Same(other.StyleProvider, style._StorageProvider);
        }
    }

    public class EvaluationNetworkEventsTests
    {
        [Fact]
        public void DirtiedIsFiredOnlyWhileEnabled()
        {
            var events = new EvaluationNetworkEvents(new Autodesk.Catalyst.Components.Framework.Objects.Application());
            int fired = 0;
            EvaluationNetworkEventHandler listener = ctx => fired++;
            events.OnEvaluatorDirtied += listener;
            // Trace: the first fire counts 1, the fire while disabled is dropped, and the third
            // comes after the listener is removed, so the total stays 1.
            events.FireEvaluatorDirtied(new EvaluationNetworkEventContext());
            events.Enabled = false;
            events.FireEvaluatorDirtied(new EvaluationNetworkEventContext());
            events.Enabled = true;
            events.OnEvaluatorDirtied -= listener;
            events.FireEvaluatorDirtied(new EvaluationNetworkEventContext());
            Assert.Equal(1, fired);
        }
    }

    public class ResourceTests
    {
        [Fact]
        public void ResourceStringsResolve()
        {
            // The clone test depends on this default name.
            Assert.Equal("Standard", Style.DEFAULT_DISPLAYNAME);
            Assert.Equal("Unknown error occurred", Autodesk.Catalyst.Components.Interfaces.Properties.Resource.UnknownErrorText);
        }
    }
}
