namespace DotSpatial.Plugins.PelsaVex.WMTS
{
    using System.Windows.Forms;

    /// <summary>
    /// Makes or edits a WMTS connection: name, address, user name, password and referrer.
    /// </summary>
    public partial class WmtsConnection : Form
    {
        #region Constructors

        /// <summary>
        /// Creates the form with empty fields.
        /// </summary>
        public WmtsConnection()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a connection made from the fields, or sets the fields from a connection.
        /// </summary>
        public WmtsConnectionInfo WmtsConnectionInfo
        {
            get
            {
                return new WmtsConnectionInfo
                {
                    Name = tbName.Text,
                    Url = tbUrl.Text,
                    Username = tbUserName.Text,
                    Password = tbPassword.Text,
                    Referrer = tbReferrer.Text
                };
            }

            set
            {
                tbName.Text = value.Name;
                tbUrl.Text = value.Url;
                tbUserName.Text = value.Username;
                tbPassword.Text = value.Password;
                tbReferrer.Text = value.Referrer;
            }
        }

        #endregion
    }
}
