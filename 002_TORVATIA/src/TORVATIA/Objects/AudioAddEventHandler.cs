namespace TORVATIA.Objects
{
	/// <summary>
	/// Event hanlder which fires when Audio is added to a slide
	/// </summary>
	public delegate void AudioAddEventHandler(object sender, AudioAddEventArgs e);

}
