/*
 * Checks the library's baseline JPEG decoder against System.Drawing's decoding of the same bytes,
 * and checks that a progressive image is refused. Each image is a base64 constant. The theory
 * decodes it both ways, requires equal sizes, then compares every channel of every pixel, keeping
 * the largest and the summed absolute difference.
 */
using System;
using System.Drawing;
using System.IO;
using Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.Decoder;
using Xunit;

namespace TelerikControls.Tests
{
    public class JpegDecoderTests
    {
        // A 35x19 gradient saved by cjpeg: colour 4:2:0 with a restart every 2 MCUs, 4:2:2, 4:4:4,
        // grey with a restart every 3 MCUs, grey; colour 4:2:0 in a scan per component, Cr before Cb;
        // and progressive.
        const string Colour420Restart = "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDAAUDBAQEAwUEBAQFBQUGBwwIBwcHBw8LCwkMEQ8SEhEPERETFhwXExQaFRERGCEYGh0dHx8fExciJCIeJBweHx7/2wBDAQUFBQcGBw4ICA4eFBEUHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh7/wAARCAATACMDASIAAhEBAxEB/8QAHwAAAQUBAQEBAQEAAAAAAAAAAAECAwQFBgcICQoL/8QAtRAAAgEDAwIEAwUFBAQAAAF9AQIDAAQRBRIhMUEGE1FhByJxFDKBkaEII0KxwRVS0fAkM2JyggkKFhcYGRolJicoKSo0NTY3ODk6Q0RFRkdISUpTVFVWV1hZWmNkZWZnaGlqc3R1dnd4eXqDhIWGh4iJipKTlJWWl5iZmqKjpKWmp6ipqrKztLW2t7i5usLDxMXGx8jJytLT1NXW19jZ2uHi4+Tl5ufo6erx8vP09fb3+Pn6/8QAHwEAAwEBAQEBAQEBAQAAAAAAAAECAwQFBgcICQoL/8QAtREAAgECBAQDBAcFBAQAAQJ3AAECAxEEBSExBhJBUQdhcRMiMoEIFEKRobHBCSMzUvAVYnLRChYkNOEl8RcYGRomJygpKjU2Nzg5OkNERUZHSElKU1RVVldYWVpjZGVmZ2hpanN0dXZ3eHl6goOEhYaHiImKkpOUlZaXmJmaoqOkpaanqKmqsrO0tba3uLm6wsPExcbHyMnK0tPU1dbX2Nna4uPk5ebn6Onq8vP09fb3+Pn6/90ABAAC/9oADAMBAAIRAxEAPwD07Q9ft9g+da2Jtft/K++tfOWh+JJ9g+c1sz+JJ/K++a+UwXB79oj7jBcIv6mem6zr9vz86/nXP/2/b+b98da8q1rxJPk/OawP+Ekn837561+wZBwe+RH4pxPwi/rLP//Q7OHX7fy1+YdKK8Lh8ST+WvznpRX7D/qcz8+jwi+VCaHGmwfLWzPGnlfd7UUV+fYL+Ij+tcE39T+R/9Hy/Wo0yflrn/LTzfu0UV/QGQfAjp4nb+smlEieWPlooor6ZvU4oN8qP//Z";
        /// <summary>
        /// Being const, each string can be an InlineData argument, as attribute arguments must be
        /// compile-time constants.
        /// </summary>
        const string Colour422 = "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDAAUDBAQEAwUEBAQFBQUGBwwIBwcHBw8LCwkMEQ8SEhEPERETFhwXExQaFRERGCEYGh0dHx8fExciJCIeJBweHx7/2wBDAQUFBQcGBw4ICA4eFBEUHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh7/wAARCAATACMDASEAAhEBAxEB/8QAHwAAAQUBAQEBAQEAAAAAAAAAAAECAwQFBgcICQoL/8QAtRAAAgEDAwIEAwUFBAQAAAF9AQIDAAQRBRIhMUEGE1FhByJxFDKBkaEII0KxwRVS0fAkM2JyggkKFhcYGRolJicoKSo0NTY3ODk6Q0RFRkdISUpTVFVWV1hZWmNkZWZnaGlqc3R1dnd4eXqDhIWGh4iJipKTlJWWl5iZmqKjpKWmp6ipqrKztLW2t7i5usLDxMXGx8jJytLT1NXW19jZ2uHi4+Tl5ufo6erx8vP09fb3+Pn6/8QAHwEAAwEBAQEBAQEBAQAAAAAAAAECAwQFBgcICQoL/8QAtREAAgECBAQDBAcFBAQAAQJ3AAECAxEEBSExBhJBUQdhcRMiMoEIFEKRobHBCSMzUvAVYnLRChYkNOEl8RcYGRomJygpKjU2Nzg5OkNERUZHSElKU1RVVldYWVpjZGVmZ2hpanN0dXZ3eHl6goOEhYaHiImKkpOUlZaXmJmaoqOkpaanqKmqsrO0tba3uLm6wsPExcbHyMnK0tPU1dbX2Nna4uPk5ebn6Onq8vP09fb3+Pn6/9oADAMBAAIRAxEAPwD07Q9ft9g+da2Jtft/K++tflGCyuftFod2Cy2f1P5HMazr9vz86/nXP/2/b+b98da/YcgyuXItD8V4ny2f1l6GpDr9v5a/MOlFfV/2XPscMMtnyrQ8l0PxJPsHzmtmfxJP5X3zXxeCymPtFof2Xgsqh9T26HL614knyfnNYH/CST+b989a/YMgymPItD8V4nyqH1l6GpD4kn8tfnPSivrP7Jj2OGGVR5VoJocabB8tbM8aeV93tX4lgv4iP6MwUn9T+RzGtRpk/LXP+Wnm/dr9hyD4EfinE8n9ZNKJE8sfLRX0rbucUJPlR//Z";
        const string Colour444 = "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDAAUDBAQEAwUEBAQFBQUGBwwIBwcHBw8LCwkMEQ8SEhEPERETFhwXExQaFRERGCEYGh0dHx8fExciJCIeJBweHx7/2wBDAQUFBQcGBw4ICA4eFBEUHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh7/wAARCAATACMDAREAAhEBAxEB/8QAHwAAAQUBAQEBAQEAAAAAAAAAAAECAwQFBgcICQoL/8QAtRAAAgEDAwIEAwUFBAQAAAF9AQIDAAQRBRIhMUEGE1FhByJxFDKBkaEII0KxwRVS0fAkM2JyggkKFhcYGRolJicoKSo0NTY3ODk6Q0RFRkdISUpTVFVWV1hZWmNkZWZnaGlqc3R1dnd4eXqDhIWGh4iJipKTlJWWl5iZmqKjpKWmp6ipqrKztLW2t7i5usLDxMXGx8jJytLT1NXW19jZ2uHi4+Tl5ufo6erx8vP09fb3+Pn6/8QAHwEAAwEBAQEBAQEBAQAAAAAAAAECAwQFBgcICQoL/8QAtREAAgECBAQDBAcFBAQAAQJ3AAECAxEEBSExBhJBUQdhcRMiMoEIFEKRobHBCSMzUvAVYnLRChYkNOEl8RcYGRomJygpKjU2Nzg5OkNERUZHSElKU1RVVldYWVpjZGVmZ2hpanN0dXZ3eHl6goOEhYaHiImKkpOUlZaXmJmaoqOkpaanqKmqsrO0tba3uLm6wsPExcbHyMnK0tPU1dbX2Nna4uPk5ebn6Onq8vP09fb3+Pn6/9oADAMBAAIRAxEAPwD07Q9ft9g+da/HVlc77FZRls+VaGxNr9v5X31r1sHlc77HsYvLZ8hzGs6/b8/Ov5193lmVy00PyzPstnroc/8A2/b+b98da+2wuVztsfnFXLZ8+xqQ6/b+WvzDpXof2XPsepSy2fItDyXQ/Ek+wfOa/P1lMb7H9g5RlUOVaGzP4kn8r75r18FlMb7HsYvKocmxy+teJJ8n5zX3WWZRHTQ/LM+yqGuhgf8ACST+b989a+2wuUxtsfnFXKoc+xqQ+JJ/LX5z0r0f7Jj2PUp5VDkWgmhxpsHy1+Drc/oHKJPlRszxp5X3e1etg9z2MXJ8hzGtRpk/LX3WWdD8sz+T1Of8tPN+7X2+F2PzirJ+0NKJE8sfLXW27nq0pPkR/9k=";
        const string GreyRestart = "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDAAUDBAQEAwUEBAQFBQUGBwwIBwcHBw8LCwkMEQ8SEhEPERETFhwXExQaFRERGCEYGh0dHx8fExciJCIeJBweHx7/wAALCAATACMBAREA/8QAHwAAAQUBAQEBAQEAAAAAAAAAAAECAwQFBgcICQoL/8QAtRAAAgEDAwIEAwUFBAQAAAF9AQIDAAQRBRIhMUEGE1FhByJxFDKBkaEII0KxwRVS0fAkM2JyggkKFhcYGRolJicoKSo0NTY3ODk6Q0RFRkdISUpTVFVWV1hZWmNkZWZnaGlqc3R1dnd4eXqDhIWGh4iJipKTlJWWl5iZmqKjpKWmp6ipqrKztLW2t7i5usLDxMXGx8jJytLT1NXW19jZ2uHi4+Tl5ufo6erx8vP09fb3+Pn6/90ABAAD/9oACAEBAAA/APTtD1+32D51rYm1+38r761zGs6/b8/Ov51//9Df/t+3837461qQ6/b+WvzDpXkuh+JJ9g+c1//Roz+JJ/K++a5fWvEk+T85rA/4SSfzfvnrX//S8+h8ST+WvznpSaHGmwfLWzPGnlfd7V//0/L9ajTJ+Wuf8tPN+7WlEieWPlr/2Q==";
        const string Grey = "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDAAUDBAQEAwUEBAQFBQUGBwwIBwcHBw8LCwkMEQ8SEhEPERETFhwXExQaFRERGCEYGh0dHx8fExciJCIeJBweHx7/wAALCAATACMBAREA/8QAHwAAAQUBAQEBAQEAAAAAAAAAAAECAwQFBgcICQoL/8QAtRAAAgEDAwIEAwUFBAQAAAF9AQIDAAQRBRIhMUEGE1FhByJxFDKBkaEII0KxwRVS0fAkM2JyggkKFhcYGRolJicoKSo0NTY3ODk6Q0RFRkdISUpTVFVWV1hZWmNkZWZnaGlqc3R1dnd4eXqDhIWGh4iJipKTlJWWl5iZmqKjpKWmp6ipqrKztLW2t7i5usLDxMXGx8jJytLT1NXW19jZ2uHi4+Tl5ufo6erx8vP09fb3+Pn6/9oACAEBAAA/APTtD1+32D51rYm1+38r761zGs6/b8/Ov51z/wDb9v5v3x1rUh1+38tfmHSvJdD8ST7B85rZn8ST+V981y+teJJ8n5zWB/wkk/m/fPWtSHxJP5a/OelJocabB8tbM8aeV93tXMa1GmT8tc/5aeb92tKJE8sfLX//2Q==";
        const string Colour420Scans = "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDAAgGBgcGBQgHBwcJCQgKDBQNDAsLDBkSEw8UHRofHh0aHBwgJC4nICIsIxwcKDcpLDAxNDQ0Hyc5PTgyPC4zNDL/2wBDAQkJCQwLDBgNDRgyIRwhMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjL/wAARCAATACMDASIAAhEBAxEB/8QAHwAAAQUBAQEBAQEAAAAAAAAAAAECAwQFBgcICQoL/8QAtRAAAgEDAwIEAwUFBAQAAAF9AQIDAAQRBRIhMUEGE1FhByJxFDKBkaEII0KxwRVS0fAkM2JyggkKFhcYGRolJicoKSo0NTY3ODk6Q0RFRkdISUpTVFVWV1hZWmNkZWZnaGlqc3R1dnd4eXqDhIWGh4iJipKTlJWWl5iZmqKjpKWmp6ipqrKztLW2t7i5usLDxMXGx8jJytLT1NXW19jZ2uHi4+Tl5ufo6erx8vP09fb3+Pn6/9oACAEBAAA/APJING6fLWpBo3T5a04NG6fLWpBo3T5avro3yj5arwaN0+WtODRuny1qQaN0+WtODRuny1fXRvlHy1kQRR8fKK1IIo+PlFacEUfHyitOCKPj5RV8RR4Hyiv/xAAfAQADAQEBAQEBAQEBAAAAAAAAAQIDBAUGBwgJCgv/xAC1EQACAQIEBAMEBwUEBAABAncAAQIDEQQFITEGEkFRB2FxEyIygQgUQpGhscEJIzNS8BVictEKFiQ04SXxFxgZGiYnKCkqNTY3ODk6Q0RFRkdISUpTVFVWV1hZWmNkZWZnaGlqc3R1dnd4eXqCg4SFhoeIiYqSk5SVlpeYmZqio6Slpqeoqaqys7S1tre4ubrCw8TFxsfIycrS09TV1tfY2dri4+Tl5ufo6ery8/T19vf4+fr/2gAIAQMRAD8A87BZxtqfXYLONtT3lnGm5/PuCb0PrsE3oe8m7H//2gAIAQIRAD8A5VXNVXL9ueMjVFn/2Q==";
        const string Progressive = "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDAAUDBAQEAwUEBAQFBQUGBwwIBwcHBw8LCwkMEQ8SEhEPERETFhwXExQaFRERGCEYGh0dHx8fExciJCIeJBweHx7/2wBDAQUFBQcGBw4ICA4eFBEUHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh4eHh7/wgARCAATACMDASIAAhEBAxEB/8QAGAABAAMBAAAAAAAAAAAAAAAAAAQFBgf/xAAXAQEBAQEAAAAAAAAAAAAAAAAGBQMH/9oADAMBAAIQAxAAAAHTzOcTZNzTV+Vr2AnojCq2CYH+t1leMBMkU8f/xAAdEAACAgIDAQAAAAAAAAAAAAABAwARAgQTFCEx/9oACAEBAAEFAkPxhfjTn4znxsPxpGyYdk07ZM7JsbJpAhHjhK9Hz//EABsRAAICAwEAAAAAAAAAAAAAAAAFAQMhIzMx/9oACAEDAQE/AaVGkZqNhCjBTxGfQjw//8QAHREAAQMFAQAAAAAAAAAAAAAAAAMEBRAVISIxMv/aAAgBAgEBPwFGH2GEPgs4j6GHKf/EABQQAQAAAAAAAAAAAAAAAAAAADD/2gAIAQEABj8Cf//EABoQAAIDAQEAAAAAAAAAAAAAAAABEUFRMSH/2gAIAQEAAT8hhdReI1I2EZ6Qel0bTURXoiOCqCsIUEVD/9oADAMBAAIAAwAAABArf9wED//EABcRAQEBAQAAAAAAAAAAAAAAAAEAEZH/2gAIAQMBAT8QaNuTE3ibW4v/xAAYEQADAQEAAAAAAAAAAAAAAAAAARExIf/aAAgBAgEBPxB0DpLMjMb6f//EAB0QAAIBBAMAAAAAAAAAAAAAAAARMQEQIVFBgbH/2gAIAQEAAT8QS2ls72NXJCECPM5uM1zNvJJMCMdWGa2MuH//2Q==";

        /// <summary>
        /// The progressive image is left out here and tested on its own below, since decoding it
        /// must throw.
        /// </summary>
        [Theory]
        [InlineData(Colour420Restart)]
        [InlineData(Colour422)]
        [InlineData(Colour444)]
        [InlineData(GreyRestart)]
        [InlineData(Grey)]
        [InlineData(Colour420Scans)]
        public void DecodesBaselineAsSystemDrawingDoes(string base64)
        {
            byte[] data = Convert.FromBase64String(base64);
            // Decode gives the width, height, components and pixel bytes that every check below
            // reads.
            JpegImage image = new JpegDecoder(data).Decode();
            // The pixels come back interleaved, count bytes per pixel and row after row, as the
            // index below relies on.
            byte[] pixels = image.GetPixels();
            // count is the number of components in the decoded image, and both the pixel stride
            // and the channel offsets depend on it.
            int count = image.Components.Length, worst = 0;
            long sum = 0;
            // System.Drawing decodes the same bytes as the reference image.
            using (var bitmap = new Bitmap(new MemoryStream(data)))
            {
                // Sizes must agree first, or the pixel index below would read the wrong bytes or
                // run past the array.
                Assert.Equal(bitmap.Size, new Size(image.Width, image.Height));
                for (int y = 0; y < image.Height; y++)
                {
                    for (int x = 0; x < image.Width; x++)
                    {
                        Color expected = bitmap.GetPixel(x, y);
                        // For a 35x19 image with three components, pixel (2, 1) starts at (1 * 35
                        // + 2) * 3 = 111.
                        int i = (y * image.Width + x) * count;
                        // With three components, R, G and B sit at i, i + 1 and i + 2. With one,
                        // count / 2 and count - 1 are both 0, so the single grey byte is compared
                        // with all three reference channels.
                        foreach (int d in new[] { expected.R - pixels[i], expected.G - pixels[i + count / 2], expected.B - pixels[i + count - 1] })
                        {
                            // worst keeps the largest single difference, and sum keeps the total
                            // for the mean checked below.
                            worst = Math.Max(worst, Math.Abs(d));
                            sum += Math.Abs(d);
                        }
                    }
                }
            }

            // The two decoders are not held to identical bytes, so any one channel may be off by
            // up to 8.
            Assert.InRange(worst, 0, 8);
            // This is the mean difference per channel value, and 3.0 makes the division floating
            // point. For a 35x19 image that is 1995 values, so sum may be at most 2992, because
            // 1.5 * 1995 is 2992.5 and sum is a whole number.
            Assert.InRange(sum / (3.0 * image.Width * image.Height), 0, 1.5);
        }

        [Fact]
        public void RefusesProgressive()
        {
            // The decoder is built inside the lambda, so a NotSupportedException from the
            // constructor would pass as well as one from Decode.
            Assert.Throws<NotSupportedException>(() => new JpegDecoder(Convert.FromBase64String(Progressive)).Decode());
        }
    }
}
