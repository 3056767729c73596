/*
 * Runs a small purchase window. The user picks a product, at most one registered-mail service and
 * a quantity, and the form keeps the IMarke instance's cost equal to the chosen price entry's
 * price times the quantity. Internetmarke must be assigned before the form is shown, because
 * showing it starts that object's login on a background thread and the selection handlers read its
 * Products and Services tables. Other code toggles the checkout button and the login and logout
 * menu items through the public enable and disable methods. Checkout compares cost with Balance,
 * stores the return of checkoutInternetmarke in Result and closes the form.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace InternetmarkeGUI
{
	public class Info : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Holds the return value of checkoutInternetmarke; it stays 0 if checkout is never run or
		/// throws.
		/// </summary>
		private int result;		
		/// <summary>
		/// Shared session object; this form writes its cost and reads its Balance, Products and
		/// Services.
		/// </summary>
		private IMarke internetmarke;

		/// <summary>
		/// Mirrors the quantity control, which has a minimum of 1, so the value is never below 1
		/// once the control has changed.
		/// </summary>
		private int amountToPurchase=1;
		/// <summary>
		/// Currently priced entry: either the base product from Products or a service entry from
		/// Services, and every cost calculation multiplies its price.
		/// </summary>
		private Internetmarke.www.rennedex.de.messaging.pricelistEntry price;
		private System.Windows.Forms.ToolStripMenuItem bLogin;
		private System.Windows.Forms.ToolStripMenuItem bLogout;
		private System.Windows.Forms.ToolStripMenuItem fAQToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem portokalkulatorToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem portokasseToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem hilfeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem miCharge;
		private System.Windows.Forms.ToolStripMenuItem miRegister;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.NumericUpDown amount;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.CheckBox cbEigenhaendig;
        private System.Windows.Forms.CheckBox cbEinwurfEinschreiben;
        private System.Windows.Forms.CheckBox cbEinschreiben;
		private System.Windows.Forms.Label lPorto;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button bCheckout;
		public System.Windows.Forms.ComboBox cbProduct;		
		
		/// <summary>
		/// Result of checkout. If result = 1 then purchase was successful.
		/// </summary>
		public int Result
		{
			get
			{
				return result;
			}
		}
		
		public IMarke Internetmarke
		{
			get
			{
				return internetmarke;
			}
			set
			{
				internetmarke=value;
			}
		}

		public Info()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Wired to the checkout button, which starts disabled until enableCheckout is called.
		/// </summary>
		private void checkout(object sender, EventArgs e)
		{
			// With cost 1.65 and Balance 1.00, only the message appears and the form stays open.
			if(internetmarke.Balance < internetmarke.cost)
			{
				MessageBox.Show("Die Portokosten von "+string.Format( "{0:C}", internetmarke.cost)+ " übersteigen Ihr aktuelles Guthaben in Höhe von "+string.Format( "{0:C}", internetmarke.Balance) +"! Bitte laden Sie Ihr Guthaben entsprechend auf.");
			}
			else
			{
				this.Cursor = Cursors.WaitCursor;
				// Disabling the form blocks further input while the synchronous checkout call runs
				// on the UI thread.
				this.Enabled = false;
				try
				{
					// Any exception is swallowed, so Result keeps its earlier value and the form
					// still closes.
					result=internetmarke.checkoutInternetmarke();
				}
				catch(Exception)
				{
				}
				this.Enabled = true;
				this.Cursor = Cursors.Default;
				// Closing happens after every checkout attempt, so the caller reads Result to tell
				// success from failure.
				this.Close();
			}
		}
		
		/// <summary>
		/// Amount of stamps to purchase
		/// </summary>
		public int AmountToPurchase
		{
			get
			{
				return amountToPurchase;
			}
		}

		public Internetmarke.www.rennedex.de.messaging.pricelistEntry Price
		{
			get
			{
				return price;
			}
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.cbProduct = new System.Windows.Forms.ComboBox();
            this.bCheckout = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lPorto = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.cbEinwurfEinschreiben = new System.Windows.Forms.CheckBox();
            this.cbEinschreiben = new System.Windows.Forms.CheckBox();
            this.cbEigenhaendig = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.amount = new System.Windows.Forms.NumericUpDown();
            this.bCancel = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miRegister = new System.Windows.Forms.ToolStripMenuItem();
            this.miCharge = new System.Windows.Forms.ToolStripMenuItem();
            this.hilfeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.portokasseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.portokalkulatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fAQToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bLogout = new System.Windows.Forms.ToolStripMenuItem();
            this.bLogin = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.amount)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbProduct
            // 
            this.cbProduct.FormattingEnabled = true;
            this.cbProduct.Items.AddRange(new object[] {
            "Standardbrief"});
            this.cbProduct.Location = new System.Drawing.Point(12, 45);
            this.cbProduct.Name = "cbProduct";
            this.cbProduct.Size = new System.Drawing.Size(198, 21);
            this.cbProduct.TabIndex = 0;
            this.toolTip1.SetToolTip(this.cbProduct, "Test");
            // 
            // bCheckout
            // 
            this.bCheckout.Enabled = false;
            this.bCheckout.Location = new System.Drawing.Point(12, 192);
            this.bCheckout.Name = "bCheckout";
            this.bCheckout.Size = new System.Drawing.Size(130, 22);
            this.bCheckout.TabIndex = 4;
            this.bCheckout.Text = "Porto beziehen";
            this.bCheckout.UseVisualStyleBackColor = true;
            this.bCheckout.Click += new System.EventHandler(this.checkout);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(12, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(161, 18);
            this.label2.TabIndex = 4;
            this.label2.Text = "Produkt:";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 171);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(45, 17);
            this.label1.TabIndex = 6;
            this.label1.Text = "Porto:";
            // 
            // lPorto
            // 
            this.lPorto.Location = new System.Drawing.Point(52, 171);
            this.lPorto.Name = "lPorto";
            this.lPorto.Size = new System.Drawing.Size(67, 17);
            this.lPorto.TabIndex = 7;
            this.lPorto.Text = "...";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.cbEinwurfEinschreiben, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cbEinschreiben, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.cbEigenhaendig, 0, 2);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 72);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 41F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(255, 96);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // cbEinwurfEinschreiben
            // 
            this.cbEinwurfEinschreiben.Location = new System.Drawing.Point(3, 3);
            this.cbEinwurfEinschreiben.Name = "cbEinwurfEinschreiben";
            this.cbEinwurfEinschreiben.Size = new System.Drawing.Size(212, 21);
            this.cbEinwurfEinschreiben.TabIndex = 1;
            this.cbEinwurfEinschreiben.Text = "Einwurf Einschreiben";
            this.cbEinwurfEinschreiben.UseVisualStyleBackColor = true;
            this.cbEinwurfEinschreiben.CheckedChanged += new System.EventHandler(this.CbEinwurfEinschreibenCheckedChanged);
            // 
            // cbEinschreiben
            // 
            this.cbEinschreiben.Location = new System.Drawing.Point(3, 30);
            this.cbEinschreiben.Name = "cbEinschreiben";
            this.cbEinschreiben.Size = new System.Drawing.Size(212, 22);
            this.cbEinschreiben.TabIndex = 2;
            this.cbEinschreiben.Text = "Einschreiben";
            this.cbEinschreiben.UseVisualStyleBackColor = true;
            this.cbEinschreiben.CheckedChanged += new System.EventHandler(this.CbEinschreibenCheckedChanged);
            // 
            // cbEigenhaendig
            // 
            this.cbEigenhaendig.Location = new System.Drawing.Point(3, 58);
            this.cbEigenhaendig.Name = "cbEigenhaendig";
            this.cbEigenhaendig.Size = new System.Drawing.Size(212, 22);
            this.cbEigenhaendig.TabIndex = 3;
            this.cbEigenhaendig.Text = "Einschreiben + Eigenhändig";
            this.cbEigenhaendig.UseVisualStyleBackColor = true;
            this.cbEigenhaendig.CheckedChanged += new System.EventHandler(this.CbEigenhaendigCheckedChanged);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(217, 24);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(51, 18);
            this.label3.TabIndex = 14;
            this.label3.Text = "Menge:";
            // 
            // amount
            // 
            this.amount.Location = new System.Drawing.Point(217, 46);
            this.amount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.amount.Name = "amount";
            this.amount.Size = new System.Drawing.Size(51, 20);
            this.amount.TabIndex = 2;
            this.amount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.amount.ValueChanged += new System.EventHandler(this.AmountValueChanged);
            // 
            // bCancel
            // 
            this.bCancel.Location = new System.Drawing.Point(147, 192);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(120, 22);
            this.bCancel.TabIndex = 15;
            this.bCancel.Text = "Abbrechen";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.BCancelClick);
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editToolStripMenuItem,
            this.hilfeToolStripMenuItem,
            this.bLogout,
            this.bLogin});
            this.menuStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(278, 23);
            this.menuStrip1.TabIndex = 21;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miRegister,
            this.miCharge});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(49, 19);
            this.editToolStripMenuItem.Text = "Extras";
            // 
            // miRegister
            // 
            this.miRegister.Name = "miRegister";
            this.miRegister.Size = new System.Drawing.Size(175, 22);
            this.miRegister.Text = "Registrieren";
            this.miRegister.Click += new System.EventHandler(this.MiRegisterClick);
            // 
            // miCharge
            // 
            this.miCharge.Name = "miCharge";
            this.miCharge.Size = new System.Drawing.Size(175, 22);
            this.miCharge.Text = "Guthaben aufladen";
            this.miCharge.Click += new System.EventHandler(this.MiChargeClick);
            // 
            // hilfeToolStripMenuItem
            // 
            this.hilfeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.portokasseToolStripMenuItem,
            this.portokalkulatorToolStripMenuItem,
            this.fAQToolStripMenuItem});
            this.hilfeToolStripMenuItem.Name = "hilfeToolStripMenuItem";
            this.hilfeToolStripMenuItem.Size = new System.Drawing.Size(44, 19);
            this.hilfeToolStripMenuItem.Text = "Hilfe";
            // 
            // portokasseToolStripMenuItem
            // 
            this.portokasseToolStripMenuItem.Name = "portokasseToolStripMenuItem";
            this.portokasseToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.portokasseToolStripMenuItem.Text = "Portokasse";
            this.portokasseToolStripMenuItem.Click += new System.EventHandler(this.PortokasseToolStripMenuItemClick);
            // 
            // portokalkulatorToolStripMenuItem
            // 
            this.portokalkulatorToolStripMenuItem.Name = "portokalkulatorToolStripMenuItem";
            this.portokalkulatorToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.portokalkulatorToolStripMenuItem.Text = "Portokalkulator";
            this.portokalkulatorToolStripMenuItem.Click += new System.EventHandler(this.PortokalkulatorToolStripMenuItemClick);
            // 
            // fAQToolStripMenuItem
            // 
            this.fAQToolStripMenuItem.Name = "fAQToolStripMenuItem";
            this.fAQToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.fAQToolStripMenuItem.Text = "F.A.Q";
            this.fAQToolStripMenuItem.Click += new System.EventHandler(this.FAQToolStripMenuItemClick);
            // 
            // bLogout
            // 
            this.bLogout.Name = "bLogout";
            this.bLogout.Size = new System.Drawing.Size(57, 19);
            this.bLogout.Text = "Logout";
            this.bLogout.Visible = false;
            this.bLogout.Click += new System.EventHandler(this.AusloggenToolStripMenuItemClick);
            // 
            // bLogin
            // 
            this.bLogin.Name = "bLogin";
            this.bLogin.Size = new System.Drawing.Size(49, 19);
            this.bLogin.Text = "Login";
            this.bLogin.Click += new System.EventHandler(this.AnmeldenToolStripMenuItemClick);
            // 
            // Info
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(278, 224);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.amount);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.lPorto);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.bCheckout);
            this.Controls.Add(this.cbProduct);
            this.Controls.Add(this.menuStrip1);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Info";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Guthaben: Nicht angemeldet";
            this.Shown += new System.EventHandler(this.InfoShown);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.amount)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		
		/// <summary>
		/// Delegates to selectProduct so the same logic can also be called directly.
		/// </summary>
		public void CbProductSelectedIndexChanged(object sender, EventArgs e)
		{
			selectProduct();
		}
		
		/// <summary>
		/// Resets the form for the selected product and re-prices it; needs internetmarke set and a
		/// selected item that is a key in Products.
		/// </summary>
		public void selectProduct()
		{			
			//Dont allow the selection of international - etiquetas
			if(cbProduct.SelectedItem.Equals("- INTERNATIONALER VERSAND -"))
			   cbProduct.SelectedIndex=cbProduct.SelectedIndex+1;			
			
			//A new product starts without services; unchecking a box re-enables the others
			cbEinwurfEinschreiben.Checked = false;
			// Unchecking a box fires its CheckedChanged handler, which re-enables the other boxes
			// and prices the base product.
			cbEinschreiben.Checked = false;
			cbEigenhaendig.Checked = false;

			//Get the pricelist for the selected product
			price=(Internetmarke.www.rennedex.de.messaging.pricelistEntry)internetmarke.Products[cbProduct.SelectedItem];

			//Set amount to 1 (since we selected a new product)
			amount.Value=1;
			
			//Set the weight tooltip
			toolTip1.SetToolTip(cbProduct,price.description);
			
			//Seutp the price for the newly selected product with 1 stamps 
			lPorto.Text=String.Format("{0:C}",price.price*(double)amount.Value);
			// The price is assigned above before amount is reset to 1; if amount was not already
			// 1, AmountValueChanged runs with the new entry's price.
			internetmarke.cost=price.price*(double)amount.Value;
			
			//Get services for the selected product
			ArrayList services =(System.Collections.ArrayList)internetmarke.Services[price.name];

			//Hide all Checkboxes which represent the services
			this.cbEinwurfEinschreiben.Visible = false;
			// Boxes reappear below only for flags set on at least one service entry of this
			// product, keyed by the entry's name.
			this.cbEinschreiben.Visible = false;
			this.cbEigenhaendig.Visible = false;

			//Unhide all available services
			foreach(Internetmarke.www.rennedex.de.messaging.pricelistEntry p2 in services)
			{
				// Flags are checked independently, so one entry can reveal several boxes.
				if( p2.einschreibenEinwurf==true )
					this.cbEinwurfEinschreiben.Visible=true;
				if( p2.einschreiben==true )
					this.cbEinschreiben.Visible=true;
				if( p2.einschreibenEigenhaendig==true )
					this.cbEigenhaendig.Visible=true;
				
			}
		}

		/// <summary>
		/// Keeps the three service boxes mutually exclusive: checking one disables and clears the
		/// other two, and unchecking it returns to the base product price.
		/// </summary>
		private void CbEinwurfEinschreibenCheckedChanged(object sender, EventArgs e)
		{
			//deselect other checkboxes
			this.cbEinschreiben.Enabled = !((CheckBox) sender).Checked;
			this.cbEigenhaendig.Enabled = !((CheckBox)sender).Checked;
			
			// Clearing the other boxes may fire their handlers, which reset price to the base
			// entry; the lookup below runs afterwards, so this handler's price wins.
			this.cbEinschreiben.Checked = false;
			this.cbEigenhaendig.Checked = false;
			
			//Get the price information for a product with "Einwureinschreiben"
			//Fallback to the pricelist
			if(((CheckBox)sender).Checked==false)
			{
				price=(Internetmarke.www.rennedex.de.messaging.pricelistEntry)internetmarke.Products[cbProduct.SelectedItem];
			}
			else
			{			
				// Services is looked up by the name of the current price entry.
				ArrayList services =(System.Collections.ArrayList)internetmarke.Services[price.name];
				foreach(Internetmarke.www.rennedex.de.messaging.pricelistEntry p2 in services)
				{
					// There is no break here, so if several entries have this flag, the last one
					// in the list is used.
					if( p2.einschreibenEinwurf==true )
					{
						price=p2;
					}
						
				}
			}
			
			//Update the price and cost information
			lPorto.Text=String.Format("{0:C}",price.price*(double)amount.Value);
			// Example: a service entry at 2.50 with quantity 2 gives cost 5.00.
			internetmarke.cost=(price.price*(double)amount.Value);
		}

		/// <summary>
		/// Same pattern as the other service handlers, for the plain registered option.
		/// </summary>
		private void CbEinschreibenCheckedChanged(object sender, EventArgs e)
		{
			//deselect other checkboxes
			this.cbEinwurfEinschreiben.Enabled = !((CheckBox) sender).Checked;
			this.cbEigenhaendig.Enabled = !((CheckBox)sender).Checked;
			
			this.cbEinwurfEinschreiben.Checked = false;
			this.cbEigenhaendig.Checked = false;
			
			//Get the price information for a product with "Einschreiben"
			//Fallback to the pricelist
			if(((CheckBox)sender).Checked==false)
			{
				price=(Internetmarke.www.rennedex.de.messaging.pricelistEntry)internetmarke.Products[cbProduct.SelectedItem];
			}
			else
			{			
				ArrayList services =(System.Collections.ArrayList)internetmarke.Services[price.name];
				foreach(Internetmarke.www.rennedex.de.messaging.pricelistEntry p2 in services)
				{
					// Unlike the other two handlers, this loop stops at the first matching entry.
					if( p2.einschreiben==true )
					{
						price=p2;
						break;
					}
						
				}
			}
			
			//Update the price and cost information			
			lPorto.Text=String.Format("{0:C}",price.price*(double)amount.Value);
			internetmarke.cost=(price.price*(double)amount.Value);
		}
		
		/// <summary>
		/// Same pattern for the combined registered and personal-delivery option; the last matching
		/// entry is used.
		/// </summary>
		private void CbEigenhaendigCheckedChanged(object sender, EventArgs e)
		{
			//deselect other checkboxes
			this.cbEinwurfEinschreiben.Enabled = !((CheckBox) sender).Checked;
			this.cbEinschreiben.Enabled = !((CheckBox)sender).Checked;
			
			this.cbEinwurfEinschreiben.Checked = false;
			this.cbEinschreiben.Checked = false;

			//Get the price information for a product with "Einschreiben + Eigenhändig"
			//Fallback to the pricelist
			if(((CheckBox)sender).Checked==false)
			{
				price=(Internetmarke.www.rennedex.de.messaging.pricelistEntry)internetmarke.Products[cbProduct.SelectedItem];
			}
			else
			{			
				ArrayList services =(System.Collections.ArrayList)internetmarke.Services[price.name];
				foreach(Internetmarke.www.rennedex.de.messaging.pricelistEntry p2 in services)
				{
					if( p2.einschreibenEigenhaendig==true )
					{
						price=p2;
					}
						
				}
			}
			
			//Update the price and cost information	
			lPorto.Text=String.Format("{0:C}",price.price*(double)amount.Value);
			internetmarke.cost=(price.price*(double)amount.Value);
		}

		

		/// <summary>
		/// Re-prices the current entry; with price 0.55 and quantity 3, the label shows 1.65 in the
		/// current culture's currency format and cost becomes 1.65.
		/// </summary>
		private void AmountValueChanged(object sender, EventArgs e)
		{
			//set amount
			amountToPurchase=(int)amount.Value;
			
			//Update the price and cost information
			lPorto.Text=String.Format("{0:C}",price.price*(double)amount.Value);
			internetmarke.cost=price.price*(double)amount.Value;
			
		}

		private void BCancelClick(object sender, EventArgs e)
		{
			this.Close();
		}
		
		/// <summary>
		/// This method and the ones below only change Enabled or Visible; the menu items start with
		/// Login shown and Logout hidden.
		/// </summary>
		public void disableCheckout()
		{
			bCheckout.Enabled=false;
		}

		public void enableCheckout()
		{
			bCheckout.Enabled=true;
		}
		
		public void disableLogin()
		{
			bLogin.Visible=false;		
		}
		
		public void enableLogin()
		{
			bLogin.Visible=true;		
		}
		
		public void disableLogout()
		{
			bLogout.Visible=false;		
		}
		
		public void enableLogout()
		{
			bLogout.Visible=true;		
		}
		
		/// <summary>
		/// Running login on a new thread keeps the window responsive while it works; login runs off
		/// the UI thread.
		/// </summary>
		private void InfoShown(object sender, EventArgs e)
		{
			(new Thread(new ThreadStart(internetmarke.login))).Start();				
		}
		
		/// <summary>
		/// Finds the executable registered to open a file extension: extension key, then its class
		/// key, then the class's shell\open\command default value.
		/// </summary>
		private string getApplication(string extension)
		{
			String app = "";
			try
			{
				Microsoft.Win32.RegistryKey classesRoot = Microsoft.Win32.Registry.ClassesRoot;
				Microsoft.Win32.RegistryKey key = classesRoot.OpenSubKey(@extension, false);
				Microsoft.Win32.RegistryKey key2 = classesRoot.OpenSubKey((string)key.GetValue(""), false);
				app = (string)key2.OpenSubKey(@"shell\open\command", false).GetValue("");
				// For a command like "C:\app\b.exe" "%1", this drops the leading quote and keeps
				// the text up to the next quote, giving C:\app\b.exe.
				app = app.Substring(1, app.IndexOf("\"", 2) - 1);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Online Poststelle - getApplication",
				MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			// Any missing key or unexpected format shows a warning and returns an empty string.
			return app;
		}
		
		/// <summary>
		/// True for Windows major version 6 or higher.
		/// </summary>
		private bool IsVista()
		{
		    return Environment.OSVersion.Version.Major >= 6;		
		}

		/// <summary>
		/// Each help and account item opens a fixed web page with the .html handler; if that
		/// throws, it retries once, adding the runas verb on version 6 or higher. An exception from
		/// the retry is not caught.
		/// </summary>
		private void MiRegisterClick(object sender, EventArgs e)
		{
			try{
				ProcessStartInfo startInfo = new ProcessStartInfo();
				startInfo.FileName = getApplication(".html");
				startInfo.Arguments = "\"" + "https://internetmarke.deutschepost.de" + "/portokasse/showWalletRegistration.do" + "\"";
			    Process.Start(startInfo);
			}catch
			{
				ProcessStartInfo startInfo = new ProcessStartInfo();
				if(IsVista())
					startInfo.Verb="runas";
				startInfo.FileName = getApplication(".html");
				startInfo.Arguments = "\"" + "https://internetmarke.deutschepost.de" + "/portokasse/showWalletRegistration.do" + "\"";
				Process.Start(startInfo);	
			}
		}
		
		private void MiChargeClick(object sender, EventArgs e)
		{
			try{
				ProcessStartInfo startInfo = new ProcessStartInfo();
				startInfo.FileName = getApplication(".html");
				startInfo.Arguments = "\"" + "https://internetmarke.deutschepost.de" + "/internetmarke/start.do?user.showLogin=true" + "\"";
				Process.Start(startInfo);
			}catch{
				ProcessStartInfo startInfo = new ProcessStartInfo();
				if(IsVista())
					startInfo.Verb="runas";
				startInfo.FileName = getApplication(".html");
				startInfo.Arguments = "\"" + "https://internetmarke.deutschepost.de" + "/internetmarke/start.do?user.showLogin=true" + "\"";
				Process.Start(startInfo);
				}			
		}
		
		private void FAQToolStripMenuItemClick(object sender, EventArgs e)
		{
			try{
				ProcessStartInfo startInfo = new ProcessStartInfo();
				startInfo.FileName = getApplication(".html");
				startInfo.Arguments = "\"" + "http://www.deutschepost.de/dpag?xmlFile=link1013307_1013092" +"\"";
				Process.Start(startInfo);
			}catch{
				ProcessStartInfo startInfo = new ProcessStartInfo();
				if(IsVista())
					startInfo.Verb="runas";
				startInfo.FileName = getApplication(".html");
				startInfo.Arguments = "\"" + "http://www.deutschepost.de/dpag?xmlFile=link1013307_1013092" +"\"";
				Process.Start(startInfo);
			}
		}
		
		private void PortokasseToolStripMenuItemClick(object sender, EventArgs e)
		{
			try{
				ProcessStartInfo startInfo = new ProcessStartInfo();
				startInfo.FileName = getApplication(".html");
				startInfo.Arguments = "\"" + "https://internetmarke.deutschepost.de/internetmarke/franking.do"  +"\"";
				Process.Start(startInfo);
			}catch{
				ProcessStartInfo startInfo = new ProcessStartInfo();
				if(IsVista())
					startInfo.Verb="runas";
				startInfo.FileName = getApplication(".html");
				startInfo.Arguments = "\"" + "https://internetmarke.deutschepost.de/internetmarke/franking.do"  +"\"";
				Process.Start(startInfo);
			}	
		}
		
		private void PortokalkulatorToolStripMenuItemClick(object sender, EventArgs e)
		{
			try{
				ProcessStartInfo startInfo = new ProcessStartInfo();
				startInfo.FileName = getApplication(".html");
				startInfo.Arguments = "\"" + "http://www.portokalkulator.de/portokalkulator/std" +"\"";
				Process.Start(startInfo);
			}catch{
				ProcessStartInfo startInfo = new ProcessStartInfo();
				if(IsVista())
					startInfo.Verb="runas";
				startInfo.FileName = getApplication(".html");
				startInfo.Arguments = "\"" + "http://www.portokalkulator.de/portokalkulator/std" +"\"";
				Process.Start(startInfo);
			}
		}
		
		/// <summary>
		/// Only asks the shared object to log out; menu visibility is left to other code.
		/// </summary>
		private void AusloggenToolStripMenuItemClick(object sender, EventArgs e)
		{
			internetmarke.logoutOnlinePoststelle();
		}

		/// <summary>
		/// Opens a modal login dialog that shares this form's IMarke instance.
		/// </summary>
		private void AnmeldenToolStripMenuItemClick(object sender, EventArgs e)
		{
			Login l = new Login();
			l.Internetmarke=this.internetmarke;
			l.ShowDialog();
		}
	}
}
