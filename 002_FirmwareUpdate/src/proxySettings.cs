/*
 * Shows a borderless dialog that edits the program's single proxy configuration, stored in the
 * proxysettings table through the shared OleDb connection in globalClass. When the form is shown
 * it first translates every Telerik caption, then fills the inputs from the first stored row.
 * Toggle handlers enable or disable the proxy panel, the address and port fields, and the
 * credential fields. The Close button checks only the fields the chosen options need, then
 * replaces the table contents and closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;

namespace FirmwareUpdate
{
	public class proxySettings : Form
	{
		private RadGroupBox radGroupBox2;

		private Panel proxyset;

		private RadTextBoxControl pr_password;

		private RadLabel radLabel12;

		private RadTextBoxControl pr_username;

		private RadLabel radLabel11;

		private RadTextBoxControl pr_portno;

		private RadLabel radLabel10;

		private RadTextBoxControl pr_address;

		private RadLabel radLabel9;

		private RadCheckBox authentication;

		private RadCheckBox autoproxy;

		private Panel panel2;

		private RadRadioButton useproxy;

		private RadRadioButton noproxy;

		private RadButton radButton2;

		/// <summary>
		/// Maps a control's Name to the caption it had on the first translation pass, so later
		/// passes translate from the original text and not from text that is already translated.
		/// </summary>
		private Dictionary<string, string> origTrans = new Dictionary<string, string>();

		/// <summary>
		/// Counts translation passes. Captions are recorded into origTrans only while this equals
		/// 1, so a repeated pass reuses the stored captions instead of adding duplicate keys.
		/// </summary>
		private byte doneTrans = 0;

		private IContainer components = null;

		public proxySettings()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Gets the translation table cached under "framedata". If reading the cache throws, it
		/// queries newtranslation joined to firmware_settings on languageid and caches the result.
		/// When doit is true it also counts a pass and relabels every control on the form.
		/// </summary>
		private void transForm(bool doit = true)
		{
			DataTable transtable;
			try
			{
				transtable = (DataTable)globalClass.translations["framedata"];
			}
			catch (Exception ex)
			{
				transtable = new DataTable();
				OleDbDataAdapter sda = new OleDbDataAdapter("SELECT [label], [translation], [english], newtranslation.[languageid] from newtranslation inner join firmware_settings on newtranslation.languageid = firmware_settings.languageid", globalClass.dbConn);
				sda.Fill(transtable);
				sda.Dispose();
				try
				{
					// Add throws if the key already exists, so the fallback assigns through the
					// indexer and the cache entry is overwritten.
					globalClass.translations.Add("framedata", transtable);
				}
				catch (Exception e)
				{
					globalClass.translations["framedata"] = transtable;
				}
			}
			transtable.Dispose();
			if (doit)
			{
				this.doneTrans = (byte)(this.doneTrans + 1);
				this.applyTrans(base.Controls);
			}
		}

		/// <summary>
		/// Walks the control tree depth first. Matching uses exact GetType equality, so subclasses
		/// of these Telerik types are left alone. Each matched control's Text is set to
		/// globalClass.getTrans of its recorded original caption.
		/// </summary>
		private void applyTrans(Control.ControlCollection c)
		{
			foreach (Control ctrl in c)
			{
				if (ctrl.GetType() == typeof(RadGroupBox))
				{
					if (this.doneTrans == 1)
					{
						this.origTrans.Add(((RadGroupBox)ctrl).Name, ((RadGroupBox)ctrl).Text);
					}
					((Control)((RadGroupBox)ctrl)).Text = globalClass.getTrans(this.origTrans[((RadGroupBox)ctrl).Name]);
				}
				else if (ctrl.GetType() == typeof(RadButton))
				{
					if (this.doneTrans == 1)
					{
						this.origTrans.Add(((RadButton)ctrl).Name, ((RadButton)ctrl).Text);
					}
					((Control)((RadButton)ctrl)).Text = globalClass.getTrans(this.origTrans[((RadButton)ctrl).Name]);
				}
				else if (ctrl.GetType() == typeof(RadCheckBox))
				{
					if (this.doneTrans == 1)
					{
						// Checkbox and radio captions are trimmed before they are stored, because
						// the designer gives them leading spaces; the trimmed text is what
						// getTrans receives.
						this.origTrans.Add(((RadCheckBox)ctrl).Name, ((RadCheckBox)ctrl).Text.Trim());
					}
					((Control)((RadCheckBox)ctrl)).Text = globalClass.getTrans(this.origTrans[((RadCheckBox)ctrl).Name]);
				}
				else if (ctrl.GetType() == typeof(RadRadioButton))
				{
					if (this.doneTrans == 1)
					{
						this.origTrans.Add(((RadRadioButton)ctrl).Name, ((RadRadioButton)ctrl).Text.Trim());
					}
					((Control)((RadRadioButton)ctrl)).Text = globalClass.getTrans(this.origTrans[((RadRadioButton)ctrl).Name]);
				}
				else if (ctrl.GetType() == typeof(RadLabel))
				{
					if (this.doneTrans == 1)
					{
						this.origTrans.Add(((RadLabel)ctrl).Name, ((RadLabel)ctrl).Text);
					}
					((Control)((RadLabel)ctrl)).Text = globalClass.getTrans(this.origTrans[((RadLabel)ctrl).Name]);
				}
				else if (ctrl.GetType() == typeof(RadPageViewPage))
				{
					if (this.doneTrans == 1)
					{
						this.origTrans.Add(((RadPageViewPage)ctrl).Name, ((RadPageViewPage)ctrl).Text);
					}
					((Control)((RadPageViewPage)ctrl)).Text = globalClass.getTrans(this.origTrans[((RadPageViewPage)ctrl).Name]);
				}
				// Recurses into every control, matched or not. For example, radLabel9 is reached
				// through radGroupBox2, then proxyset.
				this.applyTrans(ctrl.Controls);
			}
		}

		/// <summary>
		/// Translates both the message and the caption before showing them, so callers pass English
		/// text.
		/// </summary>
		private DialogResult msgboxShow(string messagetext, string messagecaption = "Message", MessageBoxButtons msgboxbuttons = MessageBoxButtons.OK, MessageBoxIcon msgboxicon = MessageBoxIcon.Asterisk)
		{
			return MessageBox.Show(globalClass.getTrans(messagetext), globalClass.getTrans(messagecaption), msgboxbuttons, msgboxicon);
		}

		/// <summary>
		/// Validation runs only when useproxy is checked. Address and port are required unless
		/// autoproxy is checked, and username and password are required when authentication is
		/// checked. The first empty field shows a message, gets focus, and returns before anything
		/// is saved or closed.
		/// </summary>
		private void radButton2_Click(object sender, EventArgs e)
		{
			if (this.useproxy.IsChecked)
			{
				if (!this.autoproxy.Checked)
				{
					if (this.pr_address.Text.Trim() == "" || this.pr_address.Text == null)
					{
						this.msgboxShow("You have not entered a proxy server address", "Missing Value", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						this.pr_address.Focus();
						return;
					}
					if (this.pr_portno.Text.Trim() == "" || this.pr_portno.Text == null)
					{
						this.msgboxShow("You have not entered a proxy server port number", "Missing Value", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						this.pr_portno.Focus();
						return;
					}
				}
				if (this.authentication.Checked)
				{
					if (this.pr_username.Text.Trim() == "" || this.pr_username.Text == null)
					{
						this.msgboxShow("You have not entered a proxy server username", "Missing Value", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						this.pr_username.Focus();
						return;
					}
					if (this.pr_password.Text.Trim() == "" || this.pr_password.Text == null)
					{
						this.msgboxShow("You have not entered a proxy server password", "Missing Value", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						this.pr_password.Focus();
						return;
					}
				}
			}
			// Every row is removed first, so the table holds at most one row (proxyid 1). When no
			// proxy is chosen the table is left empty, and the Shown handler then keeps the
			// designer defaults.
			OleDbCommand delproxy = new OleDbCommand("DELETE from proxysettings", globalClass.dbConn);
			delproxy.ExecuteNonQuery();
			delproxy.Dispose();
			if (this.useproxy.IsChecked)
			{
				// OleDb binds parameters by position, not by name, so the AddWithValue calls must
				// stay in the same order as the placeholders in the VALUES list.
				OleDbCommand setproxy = new OleDbCommand("INSERT INTO proxysettings(proxyid,useproxy,autoproxy,[address],[portno],[authentication],[username],[password]) VALUES (1,@useproxy,@autoproxy,@address,@portno,@authentication,@username,@password)", globalClass.dbConn);
				setproxy.Parameters.AddWithValue("@useproxy", this.useproxy.IsChecked);
				setproxy.Parameters.AddWithValue("@autoproxy", this.autoproxy.Checked);
				// With auto-detect on, address and port are stored as nulls. Likewise, credentials
				// are stored as nulls when authentication is off.
				if (this.autoproxy.Checked)
				{
					setproxy.Parameters.AddWithValue("@address", DBNull.Value);
					setproxy.Parameters.AddWithValue("@portno", DBNull.Value);
				}
				else
				{
					setproxy.Parameters.AddWithValue("@address", this.pr_address.Text.Trim());
					setproxy.Parameters.AddWithValue("@portno", this.pr_portno.Text.Trim());
				}
				setproxy.Parameters.AddWithValue("@authentication", this.authentication.Checked);
				if (!this.authentication.Checked)
				{
					setproxy.Parameters.AddWithValue("@username", DBNull.Value);
					setproxy.Parameters.AddWithValue("@password", DBNull.Value);
				}
				else
				{
					setproxy.Parameters.AddWithValue("@username", this.pr_username.Text.Trim());
					setproxy.Parameters.AddWithValue("@password", this.pr_password.Text.Trim());
				}
				// If the insert throws, the message is shown and the form still closes. The delete
				// above has already run by then.
				try
				{
					setproxy.ExecuteNonQuery();
				}
				catch (Exception v)
				{
					this.msgboxShow("Error saving to data, please restart and try again", "Error Saving", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				setproxy.Dispose();
			}
			base.Close();
		}

		/// <summary>
		/// Translation runs before loading. Only the first row is read, and each column is copied
		/// only when it is not DBNull. Setting useproxy here raises its toggle handler, which
		/// enables proxyset.
		/// </summary>
		private void proxySettings_Shown(object sender, EventArgs e)
		{
			this.transForm(true);
			DataTable settings = new DataTable();
			OleDbDataAdapter sda = new OleDbDataAdapter("SELECT proxysettings.* from proxysettings", globalClass.dbConn);
			sda.Fill(settings);
			sda.Dispose();
			if (settings.Rows.Count > 0)
			{
				DataRow row = settings.Rows[0];
				if (row["useproxy"] != DBNull.Value)
				{
					this.useproxy.IsChecked = Convert.ToBoolean(row["useproxy"]);
				}
				if (row["autoproxy"] != DBNull.Value)
				{
					this.autoproxy.Checked = Convert.ToBoolean(row["autoproxy"]);
				}
				if (row["address"] != DBNull.Value)
				{
					this.pr_address.Text = row["address"].ToString().Trim();
				}
				if (row["portno"] != DBNull.Value)
				{
					this.pr_portno.Text = row["portno"].ToString().Trim();
				}
				if (row["username"] != DBNull.Value)
				{
					this.pr_username.Text = row["username"].ToString().Trim();
				}
				if (row["password"] != DBNull.Value)
				{
					this.pr_password.Text = row["password"].ToString().Trim();
				}
			}
			// The authentication checkbox is derived from a non-empty username rather than read
			// from the authentication column. Checking it also enables the credential fields
			// through its handler.
			if (!string.IsNullOrEmpty(this.pr_username.Text))
			{
				this.authentication.Checked = true;
			}
		}

		/// <summary>
		/// Each radio handler acts only when its own button becomes checked. The partner button's
		/// handler enables or disables proxyset for the opposite case.
		/// </summary>
		private void noproxy_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
			if (this.noproxy.IsChecked)
			{
				this.proxyset.Enabled = false;
			}
		}

		private void useproxy_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
			if (this.useproxy.IsChecked)
			{
				this.proxyset.Enabled = true;
			}
		}

		/// <summary>
		/// Address and port are unused when auto-detect is on, so they are disabled while autoproxy
		/// is checked.
		/// </summary>
		private void autoproxy_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
			if (!this.autoproxy.Checked)
			{
				((Control)this.pr_address).Enabled = true;
				((Control)this.pr_portno).Enabled = true;
			}
			else
			{
				((Control)this.pr_address).Enabled = false;
				((Control)this.pr_portno).Enabled = false;
			}
		}

		private void authentication_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
			if (this.authentication.Checked)
			{
				((Control)this.pr_username).Enabled = true;
				((Control)this.pr_password).Enabled = true;
			}
			else
			{
				((Control)this.pr_username).Enabled = false;
				((Control)this.pr_password).Enabled = false;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. The starting state is noproxy on, proxyset disabled, and username and
		/// password disabled. Port input is limited to 10 characters. The form has no border or
		/// control box, so closing runs through radButton2_Click.
		/// </summary>
		private void InitializeComponent()
		{
			this.radGroupBox2 = new RadGroupBox();
			this.radButton2 = new RadButton();
			this.proxyset = new Panel();
			this.pr_password = new RadTextBoxControl();
			this.radLabel12 = new RadLabel();
			this.pr_username = new RadTextBoxControl();
			this.radLabel11 = new RadLabel();
			this.pr_portno = new RadTextBoxControl();
			this.radLabel10 = new RadLabel();
			this.pr_address = new RadTextBoxControl();
			this.radLabel9 = new RadLabel();
			this.authentication = new RadCheckBox();
			this.autoproxy = new RadCheckBox();
			this.panel2 = new Panel();
			this.useproxy = new RadRadioButton();
			this.noproxy = new RadRadioButton();
			((ISupportInitialize)this.radGroupBox2).BeginInit();
			((Control)this.radGroupBox2).SuspendLayout();
			((ISupportInitialize)this.radButton2).BeginInit();
			this.proxyset.SuspendLayout();
			((ISupportInitialize)this.pr_password).BeginInit();
			((ISupportInitialize)this.radLabel12).BeginInit();
			((ISupportInitialize)this.pr_username).BeginInit();
			((ISupportInitialize)this.radLabel11).BeginInit();
			((ISupportInitialize)this.pr_portno).BeginInit();
			((ISupportInitialize)this.radLabel10).BeginInit();
			((ISupportInitialize)this.pr_address).BeginInit();
			((ISupportInitialize)this.radLabel9).BeginInit();
			((ISupportInitialize)this.authentication).BeginInit();
			((ISupportInitialize)this.autoproxy).BeginInit();
			this.panel2.SuspendLayout();
			((ISupportInitialize)this.useproxy).BeginInit();
			((ISupportInitialize)this.noproxy).BeginInit();
			base.SuspendLayout();
			((Control)this.radGroupBox2).AccessibleRole = AccessibleRole.Grouping;
			((Control)this.radGroupBox2).Controls.Add(this.radButton2);
			((Control)this.radGroupBox2).Controls.Add(this.proxyset);
			((Control)this.radGroupBox2).Controls.Add(this.panel2);
			this.radGroupBox2.HeaderText = "Proxy Settings";
			((Control)this.radGroupBox2).Location = new Point(0, 0);
			((Control)this.radGroupBox2).Name = "radGroupBox2";
			((Control)this.radGroupBox2).Size = new Size(430, 310);
			((Control)this.radGroupBox2).TabIndex = 2;
			((Control)this.radGroupBox2).Text = "Proxy Settings";
			((RadControl)this.radGroupBox2).ThemeName = "TelerikMetroBlue";
			((Control)this.radButton2).Location = new Point(189, 277);
			((Control)this.radButton2).Name = "radButton2";
			((Control)this.radButton2).Size = new Size(53, 24);
			((Control)this.radButton2).TabIndex = 5;
			((Control)this.radButton2).Text = "Close";
			((RadControl)this.radButton2).ThemeName = "Windows8";
			((Control)this.radButton2).Click += this.radButton2_Click;
			this.proxyset.Controls.Add(this.pr_password);
			this.proxyset.Controls.Add(this.radLabel12);
			this.proxyset.Controls.Add(this.pr_username);
			this.proxyset.Controls.Add(this.radLabel11);
			this.proxyset.Controls.Add(this.pr_portno);
			this.proxyset.Controls.Add(this.radLabel10);
			this.proxyset.Controls.Add(this.pr_address);
			this.proxyset.Controls.Add(this.radLabel9);
			this.proxyset.Controls.Add(this.authentication);
			this.proxyset.Controls.Add(this.autoproxy);
			this.proxyset.Enabled = false;
			this.proxyset.Location = new Point(12, 87);
			this.proxyset.Name = "proxyset";
			this.proxyset.Size = new Size(406, 182);
			this.proxyset.TabIndex = 3;
			((Control)this.pr_password).Enabled = false;
			((Control)this.pr_password).Location = new Point(166, 151);
			((Control)this.pr_password).Name = "pr_password";
			((Control)this.pr_password).Size = new Size(223, 20);
			((Control)this.pr_password).TabIndex = 5;
			((RadControl)this.pr_password).ThemeName = "Windows8";
			((Control)this.radLabel12).Location = new Point(51, 151);
			((Control)this.radLabel12).Name = "radLabel12";
			((Control)this.radLabel12).Size = new Size(56, 18);
			((Control)this.radLabel12).TabIndex = 20;
			((Control)this.radLabel12).Text = "Password:";
			((Control)this.pr_username).Enabled = false;
			((Control)this.pr_username).Location = new Point(166, 125);
			((Control)this.pr_username).Name = "pr_username";
			((Control)this.pr_username).Size = new Size(223, 20);
			((Control)this.pr_username).TabIndex = 4;
			((RadControl)this.pr_username).ThemeName = "Windows8";
			((Control)this.radLabel11).Location = new Point(51, 125);
			((Control)this.radLabel11).Name = "radLabel11";
			((Control)this.radLabel11).Size = new Size(59, 18);
			((Control)this.radLabel11).TabIndex = 18;
			((Control)this.radLabel11).Text = "Username:";
			((Control)this.pr_portno).Location = new Point(166, 69);
			this.pr_portno.MaxLength = 10;
			((Control)this.pr_portno).Name = "pr_portno";
			((Control)this.pr_portno).Size = new Size(44, 20);
			((Control)this.pr_portno).TabIndex = 2;
			((RadControl)this.pr_portno).ThemeName = "Windows8";
			((Control)this.radLabel10).Location = new Point(51, 69);
			((Control)this.radLabel10).Name = "radLabel10";
			((Control)this.radLabel10).Size = new Size(74, 18);
			((Control)this.radLabel10).TabIndex = 16;
			((Control)this.radLabel10).Text = "Port Number:";
			((Control)this.pr_address).Location = new Point(166, 43);
			((Control)this.pr_address).Name = "pr_address";
			((Control)this.pr_address).Size = new Size(223, 20);
			((Control)this.pr_address).TabIndex = 1;
			((RadControl)this.pr_address).ThemeName = "Windows8";
			((Control)this.radLabel9).Location = new Point(51, 43);
			((Control)this.radLabel9).Name = "radLabel9";
			((Control)this.radLabel9).Size = new Size(70, 18);
			((Control)this.radLabel9).TabIndex = 14;
			((Control)this.radLabel9).Text = "Proxy Server:";
			((Control)this.authentication).Location = new Point(28, 95);
			((Control)this.authentication).Name = "authentication";
			((Control)this.authentication).Size = new Size(166, 18);
			((Control)this.authentication).TabIndex = 3;
			((Control)this.authentication).Text = " Enable proxy authentication";
			((RadControl)this.authentication).ThemeName = "Windows8";
			((RadToggleButton)this.authentication).ToggleStateChanged += this.authentication_ToggleStateChanged;
			((Control)this.autoproxy).Location = new Point(28, 16);
			((Control)this.autoproxy).Name = "autoproxy";
			((Control)this.autoproxy).Size = new Size(193, 18);
			((Control)this.autoproxy).TabIndex = 0;
			((Control)this.autoproxy).Text = " Automatically detect proxy server";
			((RadControl)this.autoproxy).ThemeName = "Windows8";
			((RadToggleButton)this.autoproxy).ToggleStateChanged += this.autoproxy_ToggleStateChanged;
			this.panel2.Controls.Add(this.useproxy);
			this.panel2.Controls.Add(this.noproxy);
			this.panel2.Location = new Point(12, 26);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(406, 55);
			this.panel2.TabIndex = 2;
			((Control)this.useproxy).Location = new Point(3, 29);
			((Control)this.useproxy).Name = "useproxy";
			((Control)this.useproxy).Size = new Size(231, 18);
			((Control)this.useproxy).TabIndex = 1;
			this.useproxy.TabStop = false;
			((Control)this.useproxy).Text = "  Use a proxy server to access the internet";
			((RadControl)this.useproxy).ThemeName = "Windows8";
			((RadToggleButton)this.useproxy).ToggleStateChanged += this.useproxy_ToggleStateChanged;
			((RadToggleButton)this.noproxy).CheckState = CheckState.Checked;
			((Control)this.noproxy).Location = new Point(3, 5);
			((Control)this.noproxy).Name = "noproxy";
			((Control)this.noproxy).Size = new Size(256, 18);
			((Control)this.noproxy).TabIndex = 0;
			((Control)this.noproxy).Text = "  Direct access to the internet (no proxy server)";
			((RadControl)this.noproxy).ThemeName = "Windows8";
			((RadToggleButton)this.noproxy).ToggleState = ToggleState.On;
			((RadToggleButton)this.noproxy).ToggleStateChanged += this.noproxy_ToggleStateChanged;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.White;
			base.ClientSize = new Size(430, 310);
			base.ControlBox = false;
			base.Controls.Add(this.radGroupBox2);
			base.FormBorderStyle = FormBorderStyle.None;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "proxySettings";
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "proxySettings";
			base.Shown += this.proxySettings_Shown;
			((ISupportInitialize)this.radGroupBox2).EndInit();
			((Control)this.radGroupBox2).ResumeLayout(false);
			((ISupportInitialize)this.radButton2).EndInit();
			this.proxyset.ResumeLayout(false);
			this.proxyset.PerformLayout();
			((ISupportInitialize)this.pr_password).EndInit();
			((ISupportInitialize)this.radLabel12).EndInit();
			((ISupportInitialize)this.pr_username).EndInit();
			((ISupportInitialize)this.radLabel11).EndInit();
			((ISupportInitialize)this.pr_portno).EndInit();
			((ISupportInitialize)this.radLabel10).EndInit();
			((ISupportInitialize)this.pr_address).EndInit();
			((ISupportInitialize)this.radLabel9).EndInit();
			((ISupportInitialize)this.authentication).EndInit();
			((ISupportInitialize)this.autoproxy).EndInit();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			((ISupportInitialize)this.useproxy).EndInit();
			((ISupportInitialize)this.noproxy).EndInit();
			base.ResumeLayout(false);
		}
	}
}
