/*
 * Validates the four reference-range boxes and keeps unsaved edits from being lost when the user
 * switches tabs. compareRefRng is told which box was edited and checks it against the other filled
 * boxes, requiring critical low < low < high < critical high, and hands back the first broken rule
 * as text. Tab switching uses two events: Selecting asks the user when the page being left has its
 * change flag set and cancels the switch on No, and Selected then records the new page in
 * currentTabPage, which the next Selecting reads. Key filtering for integer boxes, the export
 * dialog and disposal complete the partial class.
 */
using System;
using System.Windows.Forms;
using xEmr.Model;
using xEmr.Properties;

namespace xEmr
{
    public partial class SystemSettings : UserControl,IControlInit
	{
		#region Helper Methods
        /// <summary>
        /// Returns false with the message of the first rule broken by the box named in item; an
        /// empty checked box, or an empty box it would be compared with, breaks no rule. For
        /// example, item "Low" with Critical Low 5 and Low 4 fails the first test since 5 &gt;= 4,
        /// and the later tests are not reached. An item matching none of the four cases returns
        /// true with error left empty.
        /// </summary>
        bool compareRefRng(string item,out string error)
        {
            decimal dCrLow = 0;
            decimal dLow = 0;
            decimal dHigh = 0;
            decimal dCrHigh = 0;
            error = "";
            // An empty box stays 0 here, but every comparison below also checks that box's text,
            // so the 0 is never compared. A non-empty box that is not a decimal counts as 0 here;
            // the range stores it empty, as Common.convertDecimal reads it.
            if (tb_CritLow.Text != string.Empty)
            {
                dCrLow = Common.convertDecimal(tb_CritLow.Text) ?? 0;
            }
            if (tb_low.Text != string.Empty)
            {
                dLow = Common.convertDecimal(tb_low.Text) ?? 0;
            }

            if (tb_high.Text != string.Empty)
            {
                dHigh = Common.convertDecimal(tb_high.Text) ?? 0;
            }

            if (tb_CritHigh.Text != string.Empty)
            {
                dCrHigh = Common.convertDecimal(tb_CritHigh.Text) ?? 0;
            }

            // Only the box named by item is compared with the others, so a pair of other boxes
            // already out of order passes as long as the edited box fits. Equal values fail every
            // test, since the order is strict.
            switch (item)
            {
                case "CritLow":
                    {
                        if (tb_CritLow.Text != string.Empty)
                        {
                            if (tb_low.Text != string.Empty && dLow <= dCrLow)
                            {
                                error = "Critical Range Low cannot be Greater Than or Eaual to Low";
                                return false;
                            }
                            if (tb_high.Text != string.Empty && dHigh <= dCrLow)
                            {
                                error = "Critical Range Low cannot be Greater Than or Equal to High";
                                return false;
                            }
                            if (tb_CritHigh.Text != string.Empty && dCrHigh <= dCrLow)
                            {
                                error = "Critical Range Low cannot be Greater Than or Equal to Critical High";
                                return false;
                            }
                        }
                        break;
                    }
                case "Low":
                    {
                        if (tb_low.Text != string.Empty)
                        {
                            if (tb_CritLow.Text != string.Empty && dCrLow >= dLow)
                            {
                                error = "Low Range cannot be less than or Equal to Critical Low";
                                return false;
                            }
                            if (tb_high.Text != string.Empty && dHigh <= dLow)
                            {
                                error = "Low Range cannot be Greater Than or Equal to High";
                                return false;
                            }
                            if (tb_CritHigh.Text != string.Empty && dCrHigh <= dLow)
                            {
                                error = "Low Range cannot be Greater Than or Equal to Critical High";
                                return false;
                            }
                        }
                        break;
                    }
                case "High":
                    {
                        if (tb_high.Text != string.Empty)
                        {
                            if (tb_low.Text != string.Empty && dLow >= dHigh)
                            {
                                error = "High Range cannot be Less Then or Equal to Low";
                                return false;
                            }
                            if (tb_CritLow.Text != string.Empty && dCrLow >= dHigh)
                            {
                                error = "High Range cannot be Less Than or Equal to Critical Low";
                                return false;
                            }
                            if (tb_CritHigh.Text != string.Empty && dCrHigh <= dHigh)
                            {
                                error = "High Range cannot be Greater Than or Equal to Critical High";
                                return false;
                            }
                        }
                        break;
                    }
                case "CritHigh":
                    {
                        if (tb_CritHigh.Text != string.Empty)
                        {
                            // Equality fails here too because the test is >=; for example Low 10
                            // with Critical High 10 is rejected.
                            if (tb_low.Text != string.Empty && dLow >= dCrHigh)
                            {
                                error = "Critical High Range cannot be Less Than Low";
                                return false;
                            }
                            if (tb_high.Text != string.Empty && dHigh >= dCrHigh)
                            {
                                error = "Critica High Range cannot be Less Than High";
                                return false;
                            }
                            if (tb_CritLow.Text != string.Empty && dCrLow >= dCrHigh)
                            {
                                error = "Critical High Ranges cannot be Less Than Critical Low";
                                return false;
                            }
                        }
                        break;
                    }
                default:
                    break;
            }
            return true;
        }
        #endregion
		#region evt_Handlers
        /// <summary>
        /// Lets through only top-row (without Shift, which gives their symbols) and numpad digits
        /// plus the listed editing keys. Every other key, including the decimal point, minus and
        /// Delete, has SuppressKeyPress set, so the KeyPress event never fires and no character is
        /// entered.
        /// </summary>
        private void tb_IntegerOnly_KeyDown(object sender, KeyEventArgs e)
        {
            // The outer test is true unless a top-row digit is pressed without Shift. The inner
            // numpad test does not look at Shift, so a numpad digit gets through whether or not
            // Shift is held.
            if (e.Shift || !(e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9))
                if (!(e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9))
                    switch (e.KeyCode)
                    {
                        case Keys.Back:
                        case Keys.Enter:
                        // Letting ShiftKey through keeps the Shift press itself from being
                        // suppressed; a top-row digit pressed with Shift is still caught by the
                        // outer test.
                        case Keys.ShiftKey:
                        case Keys.Left:
                        case Keys.Right:
                            break;
                        default:
                            e.SuppressKeyPress = true;
                            break;
                    }

        }
        /// <summary>
        /// Runs before the switch. currentTabPage still holds the page being left, because Selected
        /// updates it only after a switch that was not cancelled. Each listed page has its own
        /// change flag, and the tests stop at the first page that matches. A page not listed here,
        /// or a null currentTabPage, switches without a prompt.
        /// </summary>
        private void tab_SystemSettings_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (currentTabPage == tab_General)
            {
                if (generalHasChange)
                {
                    if (!okToChangeMessage())
                    {
                        // Cancelling keeps the old page selected, so Selected does not fire and
                        // currentTabPage stays on that page.
                        e.Cancel = true;
                    }
                    else
                    {
                        // Answering Yes leaves without saving. The flag is cleared so this page
                        // does not prompt again until it is marked changed once more.
                        generalHasChange = false;
                    }
                }
                return;
            }
            if (currentTabPage == tab_Orders)
            {
                if (ordersHasChange)
                {
                    if (!okToChangeMessage())
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        ordersHasChange = false;
                    }
                }
                return;
            }
            if (currentTabPage == tab_TestConfiguration)
            {
                if (TestHasChange)
                {
                    if (!okToChangeMessage())
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        TestHasChange = false;
                    }
                }
                return;
            }
            if (currentTabPage == tab_ResultConfiguration)
            {
                if (ResultHasChange)
                {
                    if (!okToChangeMessage())
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        ResultHasChange = false;
                    }
                }
                return;
            }
            if (currentTabPage == tab_InstrumentConfiguration)
            {
                if (InstrumentParamsHasChanged)
                {
                    if (!okToChangeMessage())
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        InstrumentParamsHasChanged = false;
                    }
                }
                return;
            }
            if (currentTabPage == tab_AutoAccept)
            {
                if (AutoAcceptHasChanged)
                {
                    if (!okToChangeMessage())
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        AutoAcceptHasChanged = false;
                    }
                }
                return;
            }
            if (currentTabPage == tab_EmrResults)
            {
                if (EMRResultsHasChanged)
                {
                    if (!okToChangeMessage())
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        EMRResultsHasChanged = false;
                    }
                }
                return;
            }
        }
        private void tab_SystemSettings_Selected(object sender, TabControlEventArgs e)
        {
            // The only place in this file that sets currentTabPage. Until the first switch it
            // holds whatever it was given elsewhere, and the checks above compare against that
            // value.
            currentTabPage = e.TabPage;
        }
        private bool okToChangeMessage()
        {
            DialogResult answer = MessageBox.Show("You have not saved your changes, Exit without saving changes?", "WARNING", MessageBoxButtons.YesNo);
            // Under Mono the tab headers are repainted while the box is up as if the switch had
            // gone ahead; they are painted again once the answer is known.
            tab_SystemSettings.Invalidate();
            // Any answer other than No counts as permission to leave the page.
            if (answer != DialogResult.No)
                return true;
            else
                return false;
        }
        #endregion
        private void btn_Export_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog once the modal ShowDialog call returns.
            using (dExportCompendium d = new dExportCompendium())
                d.ShowDialog();
        }

        private void tab_General_Click(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created components. disposing is false when called
            // from a finalizer, where other managed objects must not be touched, so only the base
            // class runs then.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
