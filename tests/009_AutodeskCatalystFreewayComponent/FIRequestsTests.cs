/*
 * Exercises three feature requests against a new document and component. The empty-body request
 * only gets its body when the document processes it. In this test the shell request adds one body
 * entry per distinct body among its faces and one more per whole-body add. The reblend request
 * passes its faces and radius straight to its tweaker.
 */
extern alias BodyUtil;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using BodyUtil::Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Xunit;

namespace Tests.FIRequests
{
    public class FIRequestsTests
    {
        [Fact]
        public void TheDocumentProcessesAnEmptyBodyRequestIntoATaggedBodyItAdds()
        {
            var document = new FreewayDocument(null);
            var request = new FIEmptyBodyRequest(document, new FreewayComponent(), false);
            Assert.Null(request.GetEmptyBody());

            var status = new FreewayStatus();
            document.ProcessChangeRequest(request, ref status);

            // The body is made during processing, not when the request is constructed.
            TagIdType body = request.GetEmptyBody();
            Assert.True(FIBodyUtility.IsBody(body));
            Assert.Equal(new[] { body }, request.Bodies);
            Assert.Same(request, document.ProcessedRequests[0]);
            Assert.True(status.IsOK());
        }

        [Fact]
        public void ShellRegistersEachBodyOnceForItsFacesAndAgainForAWholeBodyUntilReset()
        {
            var shell = new FIShellFeatureRequest(new FreewayDocument(null), new FreewayComponent(), false);
            TagIdType bodyA = new TagIdType(1), bodyB = new TagIdType(2);
            var solidA = new FreewayBody();
            shell.AddFace(bodyA, solidA, new TagIdType(11));
            // A new TagIdType(1) counts as the same body as bodyA, so tags compare by value and
            // this second face adds no entry.
            shell.AddFace(new TagIdType(1), solidA, new TagIdType(12));
            shell.AddFace(bodyB, new FreewayBody(), new TagIdType(21));
            shell.ShellThickness(1.0, 0.5);
            shell.SetOptions(2);
            // Three faces over two distinct bodies give two entries, and the first entry holds
            // bodyA's solid as its value.
            Assert.Equal(2, shell.Bodies.Count);
            Assert.Same(solidA, shell.Bodies[0].Value);

            // A whole-body add is not merged with the face entries, so bodyA now appears twice.
            shell.AddBodyToShell(bodyA, solidA);
            Assert.Equal(3, shell.Bodies.Count);

            // Reset forgets which bodies were seen but keeps the entries, so the same face adds a
            // fourth.
            shell.ResetAllParameters();
            shell.AddFace(bodyA, solidA, new TagIdType(11));
            Assert.Equal(4, shell.Bodies.Count);

            // Clear empties the entries too, so one face afterwards gives exactly one.
            shell.Clear();
            Assert.Empty(shell.Bodies);
            shell.AddFace(bodyA, solidA, new TagIdType(11));
            Assert.Same(solidA, Assert.Single(shell.Bodies).Value);
        }

        [Fact]
        public void ReblendHandsItsFacesAndRadiusToTheTweaker()
        {
            var reblend = new FIReblendWithSolveRequest(new FreewayDocument(null), new FreewayComponent());
            reblend.AddFace(new TagIdType(5), new TagIdType(1), new FreewayBody());
            reblend.SetRadius(2.5);
            Assert.Equal(new[] { new TagIdType(5) }, reblend.Tweaker.PrimaryReblendFaces);
            Assert.Equal(2.5, reblend.Tweaker.PrimaryReblendRadius);

            reblend.SetIncremental(true);
            // In incremental mode the increment replaces the tweaker's radius (2.5 becomes 0.5)
            // instead of adding to it.
            reblend.SetRadiusIncrement(0.5);
            Assert.Equal(0.5, reblend.Tweaker.PrimaryReblendRadius);
        }
    }
}
