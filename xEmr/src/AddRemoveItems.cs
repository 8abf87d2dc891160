/*
 * Two-pane picker control where items move between a source list box and a destination list box
 * through four buttons. Each move is mirrored in SourceList and DestinationList, so callers can
 * read the current split without touching the controls. initializeControl must run before clear or
 * any Add call, because it creates both lists and they are null until then. Each handler changes a
 * list box and its matching list together, so the two stay in step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using xEngine.Framework;

namespace xEmr
{
    public partial class AddRemoveItems : UserControl
    {
        public List<string> DestinationList { get; set; }
        public List<string> SourceList { get; set; }

        public AddRemoveItems()
        {
            InitializeComponent();
        }

        public void initializeControl(string sourceHeader_, string destinationHeader_)
        {
            lbl_FromHeader.Text = sourceHeader_;
            lbl_ToHeader.Text = destinationHeader_;

            lb_From.Items.Clear();
            lb_To.Items.Clear();
            DestinationList = new List<string>();
            SourceList = new List<string>();
        }

        public void clear()
        {
            lb_From.Items.Clear();
            lb_To.Items.Clear();
            SourceList.Clear();
            DestinationList.Clear();
        }
        public void AddToDestination(string item)
        {
            lb_To.Items.Add(item);
            DestinationList.Add(item);
        }

        public void AddToSource(string item)
        {
            lb_From.Items.Add(item);
            SourceList.Add(item);
        }

        /// <summary>
        /// Only each result's rs_code is shown and stored; the other xSysResults fields are
        /// dropped.
        /// </summary>
        public void AddToSource(List<xSysResults> source_)
        {
            foreach (xSysResults s in source_)
            {
                lb_From.Items.Add(s.rs_code);
                SourceList.Add(s.rs_code);
            }
        }

        private void btn_Add_Click(object sender, EventArgs e)
        {
            if (lb_From.Items.Count == 0)
                return;
            // Only the single SelectedItem is moved; with nothing selected the click does nothing.
            var selected_ = lb_From.SelectedItem;
            if (selected_ == null)
                return;
            lb_To.Items.Add(selected_.ToString());
            DestinationList.Add(selected_.ToString());
            lb_From.Items.Remove(selected_);
            // List.Remove drops only the first equal string, so with source entries "A","A" one
            // "A" stays in SourceList.
            SourceList.Remove(selected_.ToString());
        }

        private void btn_AddAll_Click(object sender, EventArgs e)
        {
            // Only lb_From is enumerated here; it is cleared after the loop, because changing it
            // inside the foreach would break the enumeration.
            foreach (string s in lb_From.Items)
            {
                lb_To.Items.Add(s);
                DestinationList.Add(s);
            }
            lb_From.Items.Clear();
            SourceList.Clear();
        }

        private void Btn_Remove_Click(object sender, EventArgs e)
        {
            if (lb_To.Items.Count == 0)
                return;
            var selected_ = lb_To.SelectedItem;
            if (selected_ == null)
                return;
            lb_To.Items.Remove(selected_);
            DestinationList.Remove(selected_.ToString());
            lb_From.Items.Add(selected_.ToString());
            SourceList.Add(selected_.ToString());
        }

        private void btn_RemoveAll_Click(object sender, EventArgs e)
        {
            foreach (string s in lb_To.Items)
            {
                lb_From.Items.Add(s);
                SourceList.Add(s);
                // Each string removes one matching entry, so DestinationList empties in step with
                // lb_To, which is cleared only after the loop.
                DestinationList.Remove(s);
            }
            lb_To.Items.Clear();            
        }
    }
}
