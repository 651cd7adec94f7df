/*
 * A Windows Forms user control, built for one Outlook inspector, that lists contacts and copies a
 * selected contact's details into the inspector's open item. The constructor keeps the inspector
 * and creates the lookup table. The Load handler then fills both the table and the list view,
 * tagging each row with the same MELMEFENListItem it stored under that entry's display name. The
 * Add button handler reads the selected rows' tags and looks each one up again in the table by
 * display name. It then writes the address into an unsent mail's To line or, for a contact item,
 * into the contact's address and name fields. Only the Add button has a click handler wired here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;

namespace AlriLin
{
    public partial class ctrlMELMEFENContactList : UserControl
    {
        /// <summary>
        /// One contact row's data; the same instance is both the value stored in oMELMEFENListItems
        /// and the Tag of its list view row.
        /// </summary>
        private class MELMEFENListItem
        {
            public string strEmailAddress;
            public string strNameToDisplay;
            /// <summary>
            /// Text status of the contact; the row colour in the Load handler is set by hand to
            /// match it rather than computed from it.
            /// </summary>
            public string strCurrentStatus;
        }

        /// <summary>
        /// Maps display name to MELMEFENListItem; every row added to listViewContactList has an
        /// entry here under strNameToDisplay, and the Add handler relies on that for its lookups.
        /// </summary>
        private Hashtable oMELMEFENListItems;
        /// <summary>
        /// Inspector passed to the constructor; its CurrentItem is read on each Add click, so the
        /// action follows whatever item the inspector holds at that moment.
        /// </summary>
        private Inspector oCurrentInspector;


        private ToolTip toolTip1;
        private TextBox textBoxSearch;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripBtnAdd;
        private ToolStripButton toolStripBtnCallFromComputer;
        private ToolStripButton toolStripBtnCallFromPhone;
        private ToolStripButton toolStripBtnVideoCall;
        private ToolStripButton toolStripBtnChat;
        private ToolStripButton toolStripBtnSMS;
        private ListView listViewContactList;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private System.ComponentModel.IContainer components = null;

        public ctrlMELMEFENContactList(Inspector oCurrentInspector)
        {
            InitializeComponent();
            this.oCurrentInspector = oCurrentInspector;
            this.oMELMEFENListItems = new Hashtable();
        }

        /// <summary>
        /// Runs when the control loads and adds five fixed entries, each in the same four steps:
        /// fill a MELMEFENListItem, store it in the table, wrap it in a ListViewItem tagged with
        /// it, then add a coloured sub-item holding the name.
        /// </summary>
        private void ctrlMELMEFENContactList_Load(object sender, EventArgs e)
        {
            MELMEFENListItem item = new MELMEFENListItem();

            item.strEmailAddress = "amorgan@mail.example";
            item.strCurrentStatus = "online";
            item.strNameToDisplay = "Alex Morgan";
            // Hashtable.Add throws ArgumentException on a repeated key, so each display name added
            // here must be unique.
            this.oMELMEFENListItems.Add(item.strNameToDisplay, item);

            ListViewItem olItem = new ListViewItem();
            olItem.Tag = item;
            // Without this the sub-item would take the row's style and the BackColor set below
            // would not show.
            olItem.UseItemStyleForSubItems = false;
            ListViewItem.ListViewSubItem olSubItem = new ListViewItem.ListViewSubItem();
            olSubItem.BackColor = Color.GreenYellow;
            olSubItem.Text = item.strNameToDisplay;
            // The row's own text stays empty and fills the 12-pixel first column; this sub-item
            // becomes index 1 and is shown in the wider second column.
            olItem.SubItems.Add(olSubItem);
            listViewContactList.Items.Add(olItem);


            item = new MELMEFENListItem();

            item.strEmailAddress = "staylor@mail.example";
            item.strCurrentStatus = "offline";
            item.strNameToDisplay = "Sam Taylor";
            this.oMELMEFENListItems.Add(item.strNameToDisplay, item);
            olItem = new ListViewItem();
            olItem.Tag = item;
            olItem.UseItemStyleForSubItems = false;
            olSubItem = new ListViewItem.ListViewSubItem();
            // Light gray marks the offline entry; the online entries use green-yellow.
            olSubItem.BackColor = Color.LightGray;
            olSubItem.Text = item.strNameToDisplay;
            olItem.SubItems.Add(olSubItem);
            listViewContactList.Items.Add(olItem);

            item = new MELMEFENListItem();

            item.strEmailAddress = "clee@mail.example";
            item.strCurrentStatus = "online";
            item.strNameToDisplay = "Chris Lee";
            this.oMELMEFENListItems.Add(item.strNameToDisplay, item);

            olItem = new ListViewItem();
            olItem.Tag = item;
            olItem.UseItemStyleForSubItems = false;
            olSubItem = new ListViewItem.ListViewSubItem();
            olSubItem.BackColor = Color.GreenYellow;
            olSubItem.Text = item.strNameToDisplay;
            olItem.SubItems.Add(olSubItem);
            listViewContactList.Items.Add(olItem);

            item = new MELMEFENListItem();

            item.strEmailAddress = "btbcuser30@mail.example";
            item.strCurrentStatus = "online";
            item.strNameToDisplay = "MELMEFENUser30";
            this.oMELMEFENListItems.Add(item.strNameToDisplay, item);

            olItem = new ListViewItem();
            olItem.Tag = item;
            olItem.UseItemStyleForSubItems = false;
            olSubItem = new ListViewItem.ListViewSubItem();
            olSubItem.BackColor = Color.GreenYellow;
            olSubItem.Text = item.strNameToDisplay;
            olItem.SubItems.Add(olSubItem);
            listViewContactList.Items.Add(olItem);

            item = new MELMEFENListItem();

            item.strEmailAddress = "btbcuser29@mail.example";
            item.strCurrentStatus = "online";
            item.strNameToDisplay = "MELMEFENUser29";
            this.oMELMEFENListItems.Add(item.strNameToDisplay, item);

            olItem = new ListViewItem();
            olItem.Tag = item;
            olItem.UseItemStyleForSubItems = false;
            olSubItem = new ListViewItem.ListViewSubItem();
            olSubItem.BackColor = Color.GreenYellow;
            olSubItem.Text = item.strNameToDisplay;
            olItem.SubItems.Add(olSubItem);
            listViewContactList.Items.Add(olItem);


        }

        /// <summary>
        /// Writes the selected contacts into the inspector's item. Unsent mail gets every selected
        /// address, and a contact item needs exactly one selection. Any other item type, or mail
        /// already sent, is left unchanged.
        /// </summary>
        private void toolStripBtnAdd_Click(object sender, EventArgs e)
        {
            if (this.oCurrentInspector.CurrentItem is MailItem && !(this.oCurrentInspector.CurrentItem as MailItem).Sent)
            {
                MailItem email = this.oCurrentInspector.CurrentItem as MailItem;
                for (int i = 0; i < this.listViewContactList.SelectedItems.Count; i++)
                {
                    MELMEFENListItem item = (MELMEFENListItem)this.listViewContactList.SelectedItems[i].Tag;
                    if (this.oMELMEFENListItems.ContainsKey(item.strNameToDisplay))
                    {
                        // The address comes from the table entry found by display name, not
                        // directly from the row's tag.
                        string strAddress = (this.oMELMEFENListItems[item.strNameToDisplay] as MELMEFENListItem).strEmailAddress;
                        string strTo = email.To;
                        // A null or empty To line gets just the address plus a trailing space.
                        if ((strTo == null) || (strTo == ""))
                            email.To = strAddress + " ";
                        else
                        {
                            // IndexOf is a plain substring test, so an address already contained
                            // anywhere in To is skipped. Example: To "A " plus address B gives "A
                            // ; B ".
                            if (email.To.IndexOf(strAddress) == -1)
                                email.To = strTo + "; " + strAddress + " ";
                        }
                    }

                }
            }
            else if (this.oCurrentInspector.CurrentItem is ContactItem)
            {
                // Zero or several selected rows show a message and return before the contact is
                // touched.
                if (this.listViewContactList.SelectedItems.Count != 1)
                {
                    MessageBox.Show("Please select only one item in MELMEFEN contact list");
                    return;
                }

                ContactItem contact = this.oCurrentInspector.CurrentItem as ContactItem;

                MELMEFENListItem item = (MELMEFENListItem)this.listViewContactList.SelectedItems[0].Tag;
                if (this.oMELMEFENListItems.ContainsKey(item.strNameToDisplay))
                {
                    // The one address fills both the e-mail and IM fields, and FullName takes the
                    // display name.
                    contact.Email1Address = (this.oMELMEFENListItems[item.strNameToDisplay] as MELMEFENListItem).strEmailAddress;
                    contact.IMAddress = (this.oMELMEFENListItems[item.strNameToDisplay] as MELMEFENListItem).strEmailAddress;
                    contact.FullName = (this.oMELMEFENListItems[item.strNameToDisplay] as MELMEFENListItem).strNameToDisplay;
                }

            }

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds toolTip1, the only part created with it; when disposing is false
            // nothing managed is released here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.textBoxSearch = new System.Windows.Forms.TextBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripBtnAdd = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnCallFromComputer = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnCallFromPhone = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnVideoCall = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnChat = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnSMS = new System.Windows.Forms.ToolStripButton();
            this.listViewContactList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // textBoxSearch
            this.textBoxSearch.AccessibleDescription = "";
            this.textBoxSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxSearch.Dock = System.Windows.Forms.DockStyle.Top;
            this.textBoxSearch.ForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.textBoxSearch.Location = new System.Drawing.Point(0, 25);
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.Size = new System.Drawing.Size(173, 20);
            this.textBoxSearch.TabIndex = 8;
            this.textBoxSearch.Text = "Search in contacts";
            // toolStrip1
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripBtnAdd,
            this.toolStripBtnCallFromComputer,
            this.toolStripBtnCallFromPhone,
            this.toolStripBtnVideoCall,
            this.toolStripBtnChat,
            this.toolStripBtnSMS});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(173, 25);
            this.toolStrip1.TabIndex = 9;
            this.toolStrip1.Text = "toolStrip1";
            // toolStripBtnAdd
            this.toolStripBtnAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnAdd.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.toolStripBtnAdd.Name = "toolStripBtnAdd";
            this.toolStripBtnAdd.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnAdd.Text = "toolStripButton1";
            this.toolStripBtnAdd.ToolTipText = "Add";
            this.toolStripBtnAdd.Click += new System.EventHandler(this.toolStripBtnAdd_Click);
            // toolStripBtnCallFromComputer
            this.toolStripBtnCallFromComputer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnCallFromComputer.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.toolStripBtnCallFromComputer.Name = "toolStripBtnCallFromComputer";
            this.toolStripBtnCallFromComputer.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnCallFromComputer.Text = "toolStripButton2";
            this.toolStripBtnCallFromComputer.ToolTipText = "Call";
            // toolStripBtnCallFromPhone
            this.toolStripBtnCallFromPhone.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnCallFromPhone.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.toolStripBtnCallFromPhone.Name = "toolStripBtnCallFromPhone";
            this.toolStripBtnCallFromPhone.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnCallFromPhone.Text = "toolStripButton3";
            // toolStripBtnVideoCall
            this.toolStripBtnVideoCall.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnVideoCall.Image = global::AlriLin.Properties.Resources.VideoCall;
            this.toolStripBtnVideoCall.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.toolStripBtnVideoCall.Name = "toolStripBtnVideoCall";
            this.toolStripBtnVideoCall.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnVideoCall.Text = "Video Call";
            // toolStripBtnChat
            this.toolStripBtnChat.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnChat.Image = global::AlriLin.Properties.Resources.chat;
            this.toolStripBtnChat.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.toolStripBtnChat.Name = "toolStripBtnChat";
            this.toolStripBtnChat.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnChat.Text = "toolStripButton5";
            // toolStripBtnSMS
            this.toolStripBtnSMS.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnSMS.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.toolStripBtnSMS.Name = "toolStripBtnSMS";
            this.toolStripBtnSMS.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnSMS.Text = "toolStripButton6";
            // listViewContactList
            this.listViewContactList.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.listViewContactList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listViewContactList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewContactList.FullRowSelect = true;
            this.listViewContactList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewContactList.Location = new System.Drawing.Point(0, 45);
            this.listViewContactList.Name = "listViewContactList";
            this.listViewContactList.Size = new System.Drawing.Size(173, 298);
            this.listViewContactList.TabIndex = 10;
            this.listViewContactList.UseCompatibleStateImageBehavior = false;
            this.listViewContactList.View = System.Windows.Forms.View.Details;
            // columnHeader1
            this.columnHeader1.Text = "";
            this.columnHeader1.Width = 12;
            // columnHeader2
            this.columnHeader2.Text = "";
            this.columnHeader2.Width = 127;
            // ctrlMELMEFENContactList
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.listViewContactList);
            this.Controls.Add(this.textBoxSearch);
            this.Controls.Add(this.toolStrip1);
            this.Name = "ctrlMELMEFENContactList";
            this.Size = new System.Drawing.Size(173, 343);
            this.Load += new System.EventHandler(this.ctrlMELMEFENContactList_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
