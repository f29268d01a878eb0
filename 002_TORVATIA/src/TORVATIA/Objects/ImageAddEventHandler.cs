namespace TORVATIA.Objects
{
    /// <summary>
    /// Event hanlder which fires when an Image is added to a slide
    /// </summary>
    public delegate void ImageAddEventHandler(object sender, ImageAddEventArgs e);
}
