/*
 * Unit tests for three ExportOptions helpers: turning HTML into plain text, cleaning a string of
 * special characters, and finding a tree node by folder path. Each form comes from
 * Program.CreateForm on a folder from TestForm.NewFolder.
 */
using System.IO;
using Xunit;

namespace MSGtoNSFConverter.Tests {
    public class HelperTests {
        [Fact]
        public void ConvertHtmlToTextKeepsTheTextWithItsBreaksAndTabs() {
            string html = "<html><head><title>Title</title></head><body><style>p {}</style><script>go();</script>"
                + "<table><tr><td>a</td><td>b</td></tr></table>one<br>two<p>three</p><ul><li>four</li></ul>"
                + "<div>five</div>&lt;&gt;&amp;&copy;&nbsp;&reg;&#8217;<br><br><br>end</body></html>";

            // The expected text shows the rules: head, style and script give nothing, and each
            // table cell starts with a tab. Breaks and blocks give \r, three <br> in a row give
            // one \r, and the &copy; and &reg; entities become "(c)" and "(r)". The &nbsp; entity
            // becomes a space, and &#8217; is dropped.
            Assert.Equal("\ta\tb\rone\rtwo\rthree\rfourfive\r<>(c) (r)\rend", ExportOptions.ConvertHtmlToText(html));
        }

        [Fact]
        public void RemoveSpecialCharactersKeepsLettersDigitsAndAFewSigns() {
            ExportOptions form = Program.CreateForm(TestForm.NewFolder());

            Assert.Equal("Re Mail 1 a&b.c@d ", form.RemoveSpecialCharacters("Re: Mail #1 (a&b.c@d) \u00fc!"));
        }

        [Fact]
        public void GetNodeFromPathFindsANestedFolderByItsPath() {
            string root = TestForm.NewFolder();
            Directory.CreateDirectory(Path.Combine(root, "A", "B"));
            Directory.CreateDirectory(Path.Combine(root, "C"));
            ExportOptions form = Program.CreateForm(root);

            Assert.Equal("B", form.GetNodeFromPath(form.treeView.Nodes, Path.Combine(root, "A", "B")).Text);
            Assert.Equal("C", form.GetNodeFromPath(form.treeView.Nodes, Path.Combine(root, "C")).Text);
            // A path that has no folder in the tree gives null.
            Assert.Null(form.GetNodeFromPath(form.treeView.Nodes, Path.Combine(root, "D")));
        }
    }
}
