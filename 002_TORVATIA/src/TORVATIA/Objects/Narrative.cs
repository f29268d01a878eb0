/*
 * Holds one narration entry, made of its text (starting as "<new>") and its Audio. Import replaces
 * both from an importer, Export writes the text and also the audio when given an ExporterAll, and
 * Dispose disposes the held Audio.
 */
namespace TORVATIA.Objects
{
	using System;

	/// <summary>
	/// Summary description for Narrative.
	/// </summary>
	[Serializable]
	public class Narrative : IDisposable
	{
		public Narrative()
		{
			m_Audio = new Audio();
		}
		public Narrative(Narrative.Importer importer)
		{
			Import(importer);
		}
		#region Exporter
		public interface Exporter
		{
			string NarrativeText{set;}
		}

		public interface ExporterAll : Exporter
		{
			Audio Audio{set;}
		}
		#endregion
		/// <summary>
		/// Overload resolution picks by the exporter's static type: a reference typed as plain
		/// Exporter gets only the text, even if the object also implements ExporterAll.
		/// </summary>
		public void Export(ExporterAll exporter)
		{
			exporter.NarrativeText = m_sText;
			exporter.Audio = m_Audio;
		}
		public void Export(Exporter exporter)
		{
			exporter.NarrativeText = m_sText;
		}

		#region Importer
		public interface Importer
		{
			string NarrativeText{get;}
			Audio Audio{get;}
		}
		#endregion
		public void Import(Narrative.Importer importer)
		{
			m_sText = importer.NarrativeText;
			m_Audio = importer.Audio;
		}

		public void Dispose()
		{
			m_Audio.Dispose();
		}

		#region Private Variables
		private string m_sText = "<new>";
		private Audio m_Audio = null;
		#endregion
	}
}
