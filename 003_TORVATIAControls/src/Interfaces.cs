/*
 * The interfaces the controls share: Changeable reports and resets unsaved edits,
 * MediaPackageCtrl takes a template change, and Listable marks the slides the drop-down lists.
 */
namespace TORVATIA.Controls
{
	public interface Changeable
	{
		bool HasChanged { get; set; }
	}

	public interface MediaPackageCtrl
	{
		void TemplateChanged(Template t);
	}

	public interface Listable
	{
	}
}
