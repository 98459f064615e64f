/*
 * Exercises the older PDF reader's data model: XObject creation chosen by the stream dictionary's
 * Subtype, bounding boxes read through indirect references held by a content manager, stencil,
 * grey and colour-key masks answering per pixel, and text forms of references and cross-reference
 * entries. Each test builds small dictionaries in memory with the Stream helper and its own
 * PdfContentManager, so tests share no state.
 */
using System;
using System.Collections.Generic;
using Telerik.Windows.Pdf.Documents.Fixed.Exceptions;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.Core.XObjects;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.Data;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.PdfReader;
using Xunit;

namespace TelerikControls.Tests
{
    public class PdfOldReaderTests
    {
        /// <summary>
        /// Builds an empty-bodied stream whose dictionary holds the Subtype plus key/value pairs
        /// read two at a time, so pairs must alternate string keys and values and have an even
        /// length.
        /// </summary>
        static PdfDataStream Stream(string subtype, params object[] pairs)
        {
            var dictionary = new PdfDictionary { { "Subtype", new PdfName(subtype) } };
            for (int i = 0; i < pairs.Length; i += 2)
            {
                dictionary[(string)pairs[i]] = pairs[i + 1];
            }

            return new PdfDataStream(dictionary, new byte[0]);
        }

        [Fact]
        public void CreatesXObjectsBySubtypeAndResolvesReferences()
        {
            var manager = new PdfContentManager();
            // Object 7 is registered so the BBox reference below resolves to it; the array is two
            // corners, so the clip expected is (10, 20) with width 110 - 10 = 100 and height 70.5
            // - 20 = 50.5.
            manager.AddObject(new IndirectObject { ObjectNumber = 7, Value = new PdfArray(manager, 10, 20, 110, 70.5) });

            var form = (XForm)XObject.CreateXObject(manager, Stream("Form", "BBox", new IndirectReference { ObjectNumber = 7 }));
            Assert.Equal(new System.Drawing.RectangleF(10, 20, 100, 50.5f), (System.Drawing.RectangleF)form.Clip);
            // A form with no Matrix entry reads as the identity matrix.
            Assert.Equal(new object[] { 1, 0, 0, 1, 0, 0 }, form.Matrix.ToArray());
            // Creating a form without BBox succeeds; only reading Clip throws, so the box is
            // looked up when asked for.
            Assert.Throws<KeyNotFoundException>(() => ((XForm)XObject.CreateXObject(manager, Stream("Form"))).Clip);

            var image = (XImage)XObject.CreateXObject(manager, Stream("Image", "Width", 4, "Height", 2));
            Assert.Equal(4, image.Width);
            // An image with no ImageMask entry reads as false.
            Assert.False(image.ImageMask.Value);
            // A Subtype other than Form or Image is rejected when the XObject is created.
            Assert.Throws<NotSupportedXObjectTypeException>(() => XObject.CreateXObject(manager, Stream("PS")));
        }

        [Fact]
        public void MasksAnswerForThePixelsOfAnImage()
        {
            var manager = new PdfContentManager();
            var baseImage = (XImage)XObject.CreateXObject(manager, Stream("Image", "Width", 2, "Height", 2));
            // A 4x2 stencil, twice as wide as the image: rows 1000 and 0011 (a set bit is masked).
            var stencil = (XImage)XObject.CreateXObject(manager, Stream("Image", "Width", 4, "Height", 2, "ImageMask", true));
            // Each stencil row takes one byte, high bit first: 0x80 gives 1000 and 0x30 gives
            // 0011. An image pixel reads the stencil column twice its own, so image column 1 in
            // row 1 reads stencil column 2 of 0011, which is set and so masked.
            var mask = new ImageMask(manager, stencil, new byte[] { 0x80, 0x30 });
            // Prepare runs before any IsMasked call and is given the base image, whose 2x2 size
            // the stencil is matched against.
            mask.Prepare(null, baseImage);
            var colour = new int[] { 0, 0, 0 };
            Assert.True(mask.IsMasked(0, 0, colour));
            Assert.False(mask.IsMasked(0, 1, colour));
            Assert.True(mask.IsMasked(1, 1, colour));
            Assert.False(mask.IsMasked(1, 0, colour));

            // A grey mask image of 8 bits: a zero sample is masked.
            var grey = (XImage)XObject.CreateXObject(manager, Stream("Image", "Width", 2, "Height", 2));
            // One byte per pixel in row order: the samples 0 are masked, while 255 and 128 are
            // not.
            var soft = new ImageMask(manager, grey, new byte[] { 0, 255, 128, 0 });
            soft.Prepare(null, baseImage);
            Assert.Equal(new[] { true, false, false, true }, new[] { soft.IsMasked(0, 0, colour), soft.IsMasked(0, 1, colour), soft.IsMasked(1, 0, colour), soft.IsMasked(1, 1, colour) });

            // Pairs of minimum and maximum per component: 10..20, 0..0 and 200..255. A colour is
            // masked only if every component lies in its range, bounds included: (15, 0, 200) is
            // masked, while 21 or a green of 1 falls outside.
            var colourKey = new ColorKeyMask(manager, new PdfArray(manager, 10, 20, 0, 0, 200, 255));
            Assert.True(colourKey.IsMasked(0, 0, new[] { 15, 0, 200 }));
            Assert.False(colourKey.IsMasked(0, 0, new[] { 21, 0, 200 }));
            Assert.False(colourKey.IsMasked(0, 0, new[] { 15, 1, 200 }));
        }

        [Fact]
        public void ReferencesAndCrossReferenceEntries()
        {
            var reference = new IndirectReference { ObjectNumber = 12, GenerationNumber = 3 };
            // Equality compares object and generation numbers across references and objects; a
            // missing generation is 0, so 12 0 differs from 12 3, and comparing with null gives
            // false.
            Assert.True(reference == new IndirectObject { ObjectNumber = 12, GenerationNumber = 3 });
            Assert.True(reference != new IndirectReference { ObjectNumber = 12 });
            Assert.False(reference == null);
            Assert.Equal("12 3 R", reference.ToString());

            var typed = new IndirectObject { Value = new PdfDictionary { { "Type", new PdfName("Page") } } };
            // GetObjectType reads the Type name from a dictionary value; a value that is not a
            // dictionary gives null.
            Assert.Equal("Page", typed.GetObjectType().Value);
            Assert.Null(new IndirectObject { Value = 5 }.GetObjectType());

            // A table line is the ten-digit offset from Field2, the five-digit generation from
            // Field3, then n for a used entry or f for a free one.
            Assert.Equal("0000000017 00000 n", new CrossReferenceEntry { Field2 = 17, Type = CrossReferenceEntryType.Used }.ToCrossReferenceTableString());
            Assert.Equal("0000000000 65535 f", new CrossReferenceEntry { Field3 = 65535, Type = CrossReferenceEntryType.Free }.ToCrossReferenceTableString());
        }
    }
}
