using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace BoatCaptainMap.Tests
{
    public class DialogTests
    {
        [Fact]
        public void InterpolatedSettingsDlg_OK_KeepsTheGridSize()
        {
            InterpolatedSettingsDlg dlg = new InterpolatedSettingsDlg(120, 100);
            dlg.Show();
            ((TextBox)dlg.Controls["m_cNumEWPts"]).Text = "50";
            ((Button)dlg.Controls["m_cOKButton"]).PerformClick();
            Assert.True(dlg.m_bSettingsSaved);
            Assert.Equal(50, dlg.m_nNumEWPts);
            Assert.Equal(100, dlg.m_nNumNSPts);
        }

        [Fact]
        public void LoadMap_OpensWithItsIcon()
        {
            LoadMap dlg = new LoadMap();
            Assert.NotNull(dlg.Icon);
        }
    }
}
