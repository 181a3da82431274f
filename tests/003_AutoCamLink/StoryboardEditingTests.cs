/*
 * Checks editing of stories, sequences and shots: insert order, moves, removal versus deletion,
 * ownership, read-only refusal, and shot properties and recorded elements that must survive round
 * trips. Sequences are compared through Native by their native addresses, so wrappers returned by
 * GetSequence match when they refer to the same native sequence.
 */
extern alias AutoCamLink;
// A3: story, sequence and shot editing over the AutoCam stand-in's lists.
using System;
using System.Collections.Generic;
using AutoCamLink::Autodesk.Catalyst.Components.AutoCamLink;
using Autodesk.Catalyst.Components.Core.Math;
using Xunit;
using AutoCam = AutoCamLink::AutoCam;

namespace Tests.AutoCamLink
{
    [Collection("AutoCamLink")]
    public unsafe class StoryboardEditingTests
    {
        /// <summary>
        /// Converts a sequence to its native pointer as an IntPtr, so that arrays of them compare
        /// by address with Assert.Equal.
        /// </summary>
        private static IntPtr Native(Sequence sequence)
        {
            return (IntPtr)(AutoCam.Sequence*)sequence;
        }

        [Fact]
        public void StoryAddsInsertsMovesRemovesAndDeletesSequences()
        {
            Story story = new Story();
            Sequence a = new Sequence(), b = new Sequence(), c = new Sequence();
            // AddSequence returns the new index, 0 for the first sequence. After inserting c at 0,
            // the order is c, a, b.
            Assert.Equal(0u, story.AddSequence(a));
            story.AddSequence(b);
            story.InsertSequence(0, c);
            Assert.Equal(new[] { Native(c), Native(a), Native(b) },
                new[] { Native(story.GetSequence(0)), Native(story.GetSequence(1)), Native(story.GetSequence(2)) });
            Assert.Same(story, a.Owner);

            // MoveSequence places its first argument before the second. So c, a, b becomes b, c,
            // a, and then moving c before b gives c, b, a.
            story.MoveSequence(b, c);
            Assert.Equal(Native(b), Native(story.GetFirstSequence()));
            story.MoveSequence(c, b);
            Assert.Equal(Native(c), Native(story.GetFirstSequence()));

            // RemoveSequence hands the sequence back and clears its Owner. DeleteSequence returns
            // true once and then false for a sequence no longer held, leaving only a, so the count
            // is 1.
            Sequence removed = story.RemoveSequence(b);
            Assert.Equal(Native(b), Native(removed));
            Assert.Null(removed.Owner);
            Assert.True(story.DeleteSequence(c));
            Assert.False(story.DeleteSequence(c));
            Assert.Equal(1u, story.SequenceCount);
            story.RemoveSequence(a);
            Assert.True(story.IsEmpty);
            story.Dispose();
        }

        [Fact]
        public void ReadOnlyStoryRefusesEdits()
        {
            Story story = new Story();
            // A read-only Story over story must throw on AddSequence and on MoveSequence, and must
            // leave the sequence unowned and the count at 0.
            Story readOnly = new Story(this, story, true);
            Sequence sequence = new Sequence();
            Assert.Throws<InvalidOperationException>(() => readOnly.AddSequence(sequence));
            Assert.Throws<InvalidOperationException>(() => readOnly.MoveSequence(sequence, sequence));
            Assert.Null(sequence.Owner);
            Assert.Equal(0u, readOnly.SequenceCount);
        }

        [Fact]
        public void SequenceKeepsShotsAndShotPropertiesRoundTrip()
        {
            Sequence sequence = new Sequence();
            ShotSpecification first = new ShotSpecification(), second = new ShotSpecification();
            first.Duration = 4;
            first.ShotType = ShotSpecification.eShotType_t.Orbit;
            first.TransitionType = ShotSpecification.eTransitionType_t.CutToShot;
            first.LookAtCenterOfInterest = true;
            first.UpDownAngle = 30;
            // After the insert the shots are second, first. MoveShot with null then sends second
            // to the end, so first is the first shot again and its properties are read back.
            sequence.AddShot(first);
            sequence.InsertShot(0, second);
            sequence.MoveShot(second, null);

            ShotSpecification shot = sequence.GetFirstShot();
            Assert.Equal(4.0, shot.Duration);
            Assert.Equal(ShotSpecification.eShotType_t.Orbit, shot.ShotType);
            Assert.Equal(ShotSpecification.eTransitionType_t.CutToShot, shot.TransitionType);
            Assert.True(shot.LookAtCenterOfInterest);
            Assert.Equal(30.0, shot.UpDownAngle);

            // Disposing the first wrapper leaves the shot, and its duration of 4, in the sequence,
            // so ShotCount stays 2.
            first.Dispose();
            Assert.Equal(4.0, sequence.GetShot(0).Duration);
            Assert.Equal(2u, sequence.ShotCount);
            // DeleteShot returns true for a shot the sequence holds. RemoveShot then takes the
            // other one, leaving the sequence empty.
            Assert.True(sequence.DeleteShot(second));
            sequence.RemoveShot(first);
            Assert.True(sequence.IsEmpty);
        }

        [Fact]
        public void ShotCameraAndRecordedElementsSurviveAssigningTheListBack()
        {
            CameraParameters camera = new CameraParameters();
            camera.eye = new Point3d(1, 2, 3);
            // The shot takes the camera at construction, which is read back with eye y 2.
            ShotSpecification shot = new ShotSpecification(camera);
            Assert.Equal(2.0, shot.CameraParameters_P.eye.y);

            // Each element records the camera as it is at the moment of adding: eye x 1 at time
            // 0.5, then eye x 7 at time 1.5.
            shot.AddRecordedElement(camera, 0.5);
            camera.eye = new Point3d(7, 8, 9);
            shot.AddRecordedElement(camera, 1.5);
            // The list from RecordedElements is edited and then assigned back through the setter.
            // The next read returns times 0.25 and 1.5 with both cameras intact.
            List<ShotSpecification.RecordedElement> elements = shot.RecordedElements;
            elements[0].elapsedTime = 0.25;
            shot.RecordedElements = elements;

            List<ShotSpecification.RecordedElement> back = shot.RecordedElements;
            Assert.Equal(new[] { 0.25, 1.5 }, new[] { back[0].elapsedTime, back[1].elapsedTime });
            Assert.Equal(new[] { 1.0, 7 }, new[] { back[0].camera.eye.x, back[1].camera.eye.x });
            shot.ClearRecordedElements();
            Assert.Empty(shot.RecordedElements);
        }
    }
}
