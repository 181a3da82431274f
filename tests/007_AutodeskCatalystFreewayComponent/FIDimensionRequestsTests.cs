/*
 * Drives six kinds of 3D dimension update request through one document and checks what each
 * request keeps. Every request shares the same document, component, dimension and cursor point.
 * Each is processed with its own fresh status and then disposed, so the document's list of
 * processed requests grows by one per request.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Xunit;

namespace Tests.FIDimensionRequests
{
    public class FIDimensionRequestsTests
    {
        [Fact]
        public void EachDimensionUpdateCarriesItsDimensionThroughTheDocumentAndDisposesItsBase()
        {
            var document = new FreewayDocument(null);
            var component = new FreewayComponent();
            var dimension = new Freeway3DADimension();
            var cursor = new Point(3, 4);
            var requests = new List<FIBaseDimensionRequest>
            {
                new FIOneCircleRadial3DAUpdateRequest(document, component, dimension, cursor, false),
                new FIOneLineLinear3DAUpdateRequest(document, component, dimension, cursor, false),
                new FITwoCircleHeight3DAUpdateRequest(document, component, dimension, cursor, false),
                new FITwoCircleLinear3DAUpdateRequest(document, component, dimension, cursor, false),
                new FITwoConcentricCircleLinear3DAUpdateRequest(document, component, dimension, cursor, false),
                new FITwoLineAngular3DAUpdateRequest(document, component, dimension, cursor, false),
            };
            foreach (FIBaseDimensionRequest request in requests)
            {
                // A new status per request keeps each IsOK check about that request alone.
                var status = new FreewayStatus();
                document.ProcessChangeRequest(request, ref status);
                Assert.True(status.IsOK());
                Assert.Same(dimension, request.Dimension);
                Assert.Equal(cursor, request.CursorPoint);
                request.Dispose();
                Assert.True(request.Disposed);
            }
            // Disposing a request does not remove it from the document's record, so all six stay
            // counted.
            Assert.Equal(6, document.ProcessedRequests.Count);

            // The constructor without a dimension argument leaves Dimension null.
            Assert.Null(new FITwoLineAngular3DAUpdateRequest(document, component, cursor, true).Dimension);
        }
    }
}
