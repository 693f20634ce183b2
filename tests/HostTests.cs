/*
 * Checks that each plug-in puts its item on the host's header strip, and that deactivating one
 * plug-in removes only its own item.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>Jobs B1 and P1: the plug-ins' header items in the example host, and Deactivate taking only its own away.</summary>
    public class HostTests
    {
        [Fact]
        public void B1_HeurekaBufferButtonOnHeader()
        {
            using var form = new Host.MainForm();
            Assert.IsType<ToolStripButton>(form.HeaderStrip.Items["HeurekaBuffer"]);
            form.BufferZonesPlugin.Deactivate();
            Assert.Null(form.HeaderStrip.Items["HeurekaBuffer"]);
            Assert.NotNull(form.HeaderStrip.Items["PelsaVexDropDown"]);
        }

        [Fact]
        public void P1_PelsaVexDropDownOnHeader()
        {
            using var form = new Host.MainForm();
            var combo = Assert.IsAssignableFrom<ToolStripComboBox>(form.HeaderStrip.Items["PelsaVexDropDown"]);
            // Before any press the list holds only None and Other layer; the built-in maps come
            // when the box is pressed, as P2 shows.
            Assert.Equal(new object[] { "None", "Other layer" }, combo.Items.Cast<object>());
            form.PelsaVexPlugin.Deactivate();
            Assert.Null(form.HeaderStrip.Items["PelsaVexDropDown"]);
            Assert.NotNull(form.HeaderStrip.Items["HeurekaBuffer"]);
        }
    }
}
