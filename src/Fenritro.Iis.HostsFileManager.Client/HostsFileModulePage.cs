/*
 * The page lists the hosts file's entries and edits them through the service proxy, which is
 * created on the first activation. Every button goes through Run. Run clears the message, runs the
 * action and catches any exception into the message label. It then reloads the path and the
 * entries from the service, so after each attempt, even a failed one, the list shows the file as
 * it now is. Selecting a row copies its three columns into the text boxes. Update and Remove act
 * on the selected row's host, not on the host text box.
 */
using System;
using System.Net;
using System.Windows.Forms;

using Microsoft.Web.Management.Client.Win32;
using Fenritro.Iis.HostsFileManager.Common;
using Fenritro.Iis.HostsFileManager.Model;

namespace Fenritro.Iis.HostsFileManager.Client
{
    /// <summary>
    /// Lists the hosts file's entries; selecting one fills the text boxes, from which entries are
    /// added, updated and removed. Errors and refusals are shown on the page.
    /// </summary>
    public class HostsFileModulePage : ModulePage
    {
        #region Private fields

        /// <summary>
        /// Assigned on the first activation and used by every Run, so activation must come before
        /// any button click or refresh.
        /// </summary>
        IHostsFileModuleService service;
        /// <summary>
        /// Single, full-row selection keeps SelectedItems at one item at most, so SelectedHost can
        /// read index 0. HideSelection false keeps the row highlighted while a text box has focus.
        /// </summary>
        readonly ListView entriesListView = new ListView() { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
        readonly Label pathLabel = new Label() { Dock = DockStyle.Top };
        readonly Label messageLabel = new Label() { AutoSize = true };
        readonly TextBox hostTextBox = new TextBox();
        readonly TextBox ipAddressTextBox = new TextBox();
        readonly TextBox commentTextBox = new TextBox() { Width = 200 };

        #endregion

        public HostsFileModulePage()
        {
            // The column order must match the array built in Run, because OnEntrySelected reads
            // the address from SubItems[1] and the comment from SubItems[2].
            entriesListView.Columns.Add("Host", 200);
            entriesListView.Columns.Add("IP Address", 150);
            entriesListView.Columns.Add("Comment", 300);
            entriesListView.SelectedIndexChanged += OnEntrySelected;

            FlowLayoutPanel editPanel = new FlowLayoutPanel() { Dock = DockStyle.Bottom, AutoSize = true };
            editPanel.Controls.AddRange(new Control[] { new Label() { Text = "Host", AutoSize = true }, hostTextBox, new Label() { Text = "IP address", AutoSize = true }, ipAddressTextBox, new Label() { Text = "Comment", AutoSize = true }, commentTextBox });
            // Refresh passes an empty action, so Run only clears the message and reloads the list.
            editPanel.Controls.AddRange(new Control[] { NewButton("Add", OnAdd), NewButton("Update", OnUpdate), NewButton("Remove", OnRemove), NewButton("Refresh", delegate { Run(delegate { }); }), messageLabel });

            // The Fill list is added first because WinForms docks in reverse z-order. The top
            // label and bottom panel are laid out before the list takes the space left over.
            Controls.Add(entriesListView);
            Controls.Add(pathLabel);
            Controls.Add(editPanel);
        }

        protected override void OnActivated(bool initialActivation)
        {
            base.OnActivated(initialActivation);
            if (initialActivation)
            {
                // The proxy is made only once; the first Run, with an empty action, loads the
                // initial listing.
                service = (IHostsFileModuleService)Connection.CreateProxy(Module, typeof(HostsFileModuleServiceProxy));
                Run(delegate { });
            }
        }

        static Button NewButton(string text, EventHandler click)
        {
            Button button = new Button() { Text = text };
            button.Click += click;
            return button;
        }

        /// <summary>
        /// Null when no row is selected; otherwise the host column of the one selected row.
        /// </summary>
        string SelectedHost
        {
            get
            {
                return entriesListView.SelectedItems.Count == 0 ? null : entriesListView.SelectedItems[0].Text;
            }
        }

        /// <summary>
        /// Runs the action, shows its error if it throws, and reads the file again.
        /// </summary>
        void Run(Action action)
        {
            // Cleared first so that an earlier error does not stay after an action that succeeds.
            messageLabel.Text = string.Empty;
            try
            {
                action();
            }
            catch (Exception e)
            {
                // Only the message is shown. The reload below still runs, so the list reflects
                // whatever the failed action left in the file.
                messageLabel.Text = e.Message;
            }

            // These calls sit outside the try, so a failure while reading the path or the entries
            // leaves Run instead of showing on the page.
            pathLabel.Text = service.GetHostsFilePath();
            entriesListView.Items.Clear();
            foreach (HostFileEntry entry in service.GetAllEntries())
            {
                entriesListView.Items.Add(new ListViewItem(new[] { entry.Host, entry.IPAddress.ToString(), entry.Comment }));
            }
        }

        void OnEntrySelected(object sender, EventArgs e)
        {
            // Deselecting also raises the event with nothing selected. The text boxes then keep
            // their text, so a new entry can be typed starting from it.
            if (SelectedHost != null)
            {
                ListViewItem item = entriesListView.SelectedItems[0];
                hostTextBox.Text = item.Text;
                ipAddressTextBox.Text = item.SubItems[1].Text;
                commentTextBox.Text = item.SubItems[2].Text;
            }
        }

        void OnAdd(object sender, EventArgs e)
        {
            Run(delegate
            {
                // The duplicate is thrown as an exception so that Run shows it on the page like
                // any other error.
                if (service.ContainsHost(hostTextBox.Text))
                {
                    throw new InvalidOperationException(string.Format("The host {0} is already in the hosts file.", hostTextBox.Text));
                }

                // An address that does not parse makes IPAddress.Parse throw FormatException,
                // which Run shows in the same way.
                service.AddHost(hostTextBox.Text, IPAddress.Parse(ipAddressTextBox.Text), commentTextBox.Text);
            });
        }

        void OnUpdate(object sender, EventArgs e)
        {
            // Taken from the selected row rather than the host box, so the entry is renamed in
            // place. With no selection the click does nothing and shows no message.
            string originalHost = SelectedHost;
            if (originalHost != null)
            {
                Run(delegate { service.UpdateHost(originalHost, hostTextBox.Text, IPAddress.Parse(ipAddressTextBox.Text), commentTextBox.Text); });
            }
        }

        void OnRemove(object sender, EventArgs e)
        {
            // With no row selected the click does nothing.
            string host = SelectedHost;
            if (host != null)
            {
                Run(delegate { service.RemoveHost(host); });
            }
        }
    }
}
