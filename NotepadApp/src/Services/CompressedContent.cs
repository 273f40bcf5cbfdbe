/*
 * Sends the wrapped content through a GZipStream while copying its headers.
 */
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace NotepadApp.Services
{
    /// <summary>
    /// Wraps HTTP content and sends it gzip-compressed, with its headers and a Content-Encoding.
    /// </summary>
    public class CompressedContent : HttpContent
    {
        private readonly HttpContent _content;

        public CompressedContent(HttpContent content, string encodingType)
        {
            _content = content;

            // The inner content's headers are copied because only this wrapper's headers are sent
            // with the request.
            foreach (var header in content.Headers)
            {
                Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            // encodingType is appended to any Content-Encoding values already copied from the
            // inner content.
            Headers.ContentEncoding.Add(encodingType);
        }

        protected override bool TryComputeLength(out long length)
        {
            // The compressed size is unknown until the body is written, so no length is reported.
            length = -1;
            return false;
        }

        protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
            // leaveOpen is true, so the request stream outlives the GZipStream; disposing it
            // writes the gzip trailer.
            using (var gzip = new GZipStream(stream, CompressionMode.Compress, true))
            {
                await _content.CopyToAsync(gzip);
            }
        }
    }
}
