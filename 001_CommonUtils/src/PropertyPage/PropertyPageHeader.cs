namespace CommonUtils.PropertyPage
{
    /// <summary>
    /// Header of a property page: a title, a description and an image, drawn as the wizard's header.
    /// </summary>
    public class PropertyPageHeader : CommonUtils.Wizard.Header
    {
        public PropertyPageHeader()
        {
            this.Height = 56;
        }
    }
}
