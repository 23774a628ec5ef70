namespace MarkupConverter {
    /// <summary>
    /// Turns an RTF body into HTML, with RtfPipe doing the work.
    /// </summary>
    public class MarkupConverter1 {
        public string ConvertRtfToHtml(string rtf) {
            return RtfPipe.Rtf.ToHtml(rtf);
        }
    }
}
