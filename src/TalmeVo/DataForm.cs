namespace TalmeVo
{
    public class DataForm : System.Windows.Forms.Form
    {
        /// <summary>
        ///     Sets the enabled state of spectra in the form.
        /// </summary>
        public virtual void SetChannelEnabled(bool[] enables)
        {
        }

        /// <summary>
        ///     Draws the data.
        /// </summary>
        public virtual void Draw()
        {
        }

        /// <summary>
        ///     Copies a bitmap of the data screen to the clipboard.
        /// </summary>
        public virtual void CopyToClipboard()
        {
        }

        /// <summary>
        ///     Prompts the user to save the data to file.
        /// </summary>
        public virtual bool Save()
        {
            return false;
        }


        /// <summary>
        ///     Prompts the user to output the data to file.
        /// </summary>
        public virtual bool Export()
        {
            return false;
        }
    }
}
