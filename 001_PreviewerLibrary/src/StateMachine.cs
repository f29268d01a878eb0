/*
 * Loads a training-module manifest whose root holds Slide and QuestionGroup nodes, keeps track of
 * the current position, and returns the player address for the slide to show. It keeps two
 * counters: a visual number, where each top-level node counts once, and a flat number, where every
 * Question inside a QuestionGroup counts separately. getSlideData jumps to a visual number and
 * converts it to a flat number, getNextSlide and getPrevSlide step the flat number, and
 * getNodeData turns the chosen node into a URL using the volume and debug values last passed in.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;


namespace PreviewerLibrary
{

	public class StateMachine
	{
		XmlNode xmlCurrentNode, xmlNextNode, xmlPrevNode, xmlFirstNode, xmlCurrentQuestionGroupNode;

		XmlDocument xmlManifestDoc = new XmlDocument();

		private int currentSlideNumber;
		/// <summary>
		/// Position among top-level nodes; CurrentSlideNumber returns this value, not the flat
		/// currentSlideNumber.
		/// </summary>
		private int currentVisualSlideNumber = 1;
		/// <summary>
		/// Defaults sent in the URL until a navigation call replaces them.
		/// </summary>
		private string debug = "false";
		private string volume = "100";



		public StateMachine(String manifestFile)
		{	
			currentSlideNumber = 1;
			readManifest(manifestFile);
		}

		public int CurrentSlideNumber{
			get {return currentVisualSlideNumber;}
		}

		private void readManifest(String manifestFile)
		{
			
			//parse manifest with XmlDocument
			XmlDocument xd = new XmlDocument();
			XmlTextReader xtr;
			// Throws if the file is missing; the whole file is read into memory before it is
			// parsed.
			StreamReader sr = new StreamReader(manifestFile);
			string xmlString = sr.ReadToEnd();
			sr.Close();
			xtr = new XmlTextReader(new StringReader(xmlString));				
			// Keeps the parser from fetching any DTD or entity the manifest references.
			xtr.XmlResolver = null;

			xmlManifestDoc.Load(xtr);
			xtr.Close();

			// FirstChild is the document's first node, so the root element must come first, with
			// no XML declaration or comment before it; the root's first child becomes slide 1.
			xmlFirstNode = xmlManifestDoc.FirstChild.FirstChild;

		}

		public ArrayList getSlideTitles()
		{
			// returns array list of slide titles
			ArrayList slideList = new ArrayList();

			XmlNode xSlideNode = xmlFirstNode;
			int counter = 1;

			// Example: children Slide Title="Intro", then a QuestionGroup, then a Slide give
			// ["Intro", "Slide 2", "Slide 3"]; a QuestionGroup yields a single entry.
			while(xSlideNode != null)
			{
				if (xSlideNode.Attributes["Title"] != null)
					slideList.Add(xSlideNode.Attributes["Title"].InnerText);
				else
					slideList.Add("Slide "+ counter);
				counter++;
				xSlideNode = xSlideNode.NextSibling;
			};
			return slideList;
		}

		public String getSlideData(String slideNum, string debug, int volume)
		{
			//retrieve node by index 
			this.debug = debug;
			this.volume = volume.ToString();

			// int.Parse throws on non-numeric input.
			currentVisualSlideNumber = int.Parse(slideNum);

			// This also sets currentSlideNumber to the matching flat number, so Next and Prev
			// continue from this point.
			xmlCurrentNode = GetSlideNodeBySlideNumber(currentVisualSlideNumber);

			xmlNextNode = xmlCurrentNode.NextSibling;
			xmlPrevNode = xmlCurrentNode.PreviousSibling;

			return getNodeData(xmlCurrentNode);
		
		}

		public String getNextSlide(string volume)
		{
			this.volume = volume;
			currentSlideNumber ++;
			// getNodeData corrects the visual counter only when a Question is shown.
			currentVisualSlideNumber++;

			
			// Past the end, GetSlideNodeByNumber returns null.
			XmlNode reqNode = GetSlideNodeByNumber(currentSlideNumber);
			if (reqNode != null)
			{
				return getNodeData(reqNode);
			}
			else
			{
				//Stay on the last item and leave both counters as they were
				currentSlideNumber --;
				currentVisualSlideNumber --;
				reqNode = GetSlideNodeByNumber(currentSlideNumber);
				return getNodeData(reqNode);
			}
		}

		public String getPrevSlide(string volume)
		{
			this.volume = volume;
			currentSlideNumber --;
			currentVisualSlideNumber --;

			// Numbers below 1 give null: the first item is shown again.
			XmlNode reqNode = GetSlideNodeByNumber(currentSlideNumber);
			if (reqNode != null)
			{
				return getNodeData(reqNode);
			}
			else
			{
				currentSlideNumber ++;
				currentVisualSlideNumber ++;
				return getNodeData(xmlFirstNode);
			}

		}

		private String getNodeData(XmlNode node)
		{
			String curSlideNumber;			
			// Counts top-level nodes, so a QuestionGroup counts as one slide in totalSlides.
			string total = Convert.ToString(xmlManifestDoc.FirstChild.ChildNodes.Count);

			switch(node.Name)
			{
				case "Slide":

					// Visual number: the node's position among the root's children, starting at 1.
					curSlideNumber = Convert.ToString(node.SelectNodes("preceding-sibling::*").Count + 1);
					string templateUrlOne = node.SelectSingleNode("Template").Attributes["Name"].Value;
					string slideDataURL = node.SelectSingleNode("SlideData").Attributes["Name"].Value;
					string playerUrlOne = node.SelectSingleNode("Player").Attributes["Name"].Value;
					// construct and send of packet to flash player
					return getModuleURL(templateUrlOne,slideDataURL,playerUrlOne,curSlideNumber,total);

				case "QuestionGroup":
					//retrieve only first child (Question) and get it's data
					// Only the first Question is shown; later questions are reached by flat-number
					// steps.
					XmlNode qgChild = node.FirstChild;

					return getNodeData(qgChild);

				case "Question":
					//CurrentSlide == the parentNode (adjust for QG)
					curSlideNumber = Convert.ToString(node.ParentNode.SelectNodes("preceding-sibling::*").Count + 1);
					currentVisualSlideNumber = int.Parse(curSlideNumber);

					string templateUrl = node.SelectSingleNode("Template").Attributes["Name"].Value;
					string questionDataURL = node.SelectSingleNode("SlideData").Attributes["Name"].Value;
					string playerUrl = node.SelectSingleNode("Player").Attributes["Name"].Value;
					// construct and send of packet to flash player
					return getModuleURL(templateUrl,questionDataURL,playerUrl,curSlideNumber,total);
			}
			// Reached for any node name not handled above, such as a comment.
			throw new System.Exception("StateMachine unknown Node =" + node.Name);
		}

		private XmlNode GetSlideNodeByID(String sID)
		{	//using xpath select node by id no matter where it is
			// Matches only direct children of the root element whose id attribute equals sID.
			String sXPath = "*/*[@id='"+ sID +"']";
			return xmlManifestDoc.SelectSingleNode(sXPath);
		}

		/// <summary>
		/// Converts a visual number to a flat number and stores it in currentSlideNumber. Example:
		/// with children Slide, Slide, a QuestionGroup of three questions, and Slide, visual 3
		/// reaches the group as its target and gives flat 3, the group's first question; visual 4
		/// adds the group's three questions and then the Slide, giving 6, the last Slide.
		/// </summary>
		private XmlNode GetSlideNodeBySlideNumber(int slideNumber)
		{

			currentSlideNumber = 1;
			if (slideNumber ==1 || xmlFirstNode.NextSibling == null)
				return xmlFirstNode;
			XmlNode cNode = xmlFirstNode.NextSibling;
			int cNumber = 2; 
			int slides_counter = 2;
			
			//Determine first slide number of Question Group if slideNumber is between first and last
			// Each node passed over adds its size: a Slide one, a QuestionGroup all of its questions.
			// The walk stops at the last node, so a number past the end gives the last node.
			while (slides_counter < slideNumber && cNode.NextSibling != null)
			{
				if (cNode.Name == "Slide" ) 
				{
					cNumber ++;
				}
				else if (cNode.Name=="QuestionGroup") 
				{
					for (XmlNode node = cNode.FirstChild; node != null; node = node.NextSibling)  
					{
						cNumber ++;
					}
				}
				cNode = cNode.NextSibling;			
				slides_counter++;		
			}
			
			currentSlideNumber = cNumber;
			return GetSlideNodeByNumber(cNumber);

		}
		private XmlNode GetSlideNodeByNumber(int slideNumber)
		{
			XmlNode cNode;
			XmlNode bNode;
			int cNumber;
			
			// The first top-level node is always flat number 1, whatever its type; below 1 is null.
			if (slideNumber < 1)
				return null;
			if (slideNumber == 1)
			{
				return xmlFirstNode;
			}
			else
			{
				bNode = xmlFirstNode;
			}
			// there is a parent 'Content' node containing all other nodes - skip it
			cNumber = 2;

			while (true)
			{
				cNode = bNode;
				bNode = bNode.NextSibling;

				// Past the end, null is returned.
				if (bNode == null)
					return null;
				if (bNode.Name == "Slide") 
				{
					if (cNumber == slideNumber)
						return bNode;
					cNumber ++;
				} 
				else if (bNode.Name=="QuestionGroup") 
				{
					// if we have a questiongroup node, get child question nodes
					for (XmlNode node = bNode.FirstChild; node != null; node = node.NextSibling)   // get first child node, check for a value then move to next child
					{
						if (cNumber == slideNumber)
							return node;
						cNumber ++;
					}
				}
			}
		}


		public String getModuleURL(String slideTemplateURL, String slideXmlURL, String slidePlayerURL,String slideNumber,String totalSlides)
		{
			//return fully constructed url to load in flash
			String retURL;
			// Parameters are joined without encoding; the navigation page names are fixed, and the
			// review and follow parameters are sent empty.
			retURL = slidePlayerURL + "?slide=" + slideTemplateURL + "&slideURLPath=" + slideXmlURL +
				"&iVolume=" + volume + // default volume - change if necesary
				"&curURL=TrainingModulePlayer.aspx&prevURL=TrainingModulePlayer.aspx&nextURL=TrainingModulePlayer.aspx&reviewThruURL=&returnTYKURL=&followQ=" +
				"&curSlideNum=" + slideNumber + "&totalSlides="+totalSlides + "&debug=" + debug + "&debugLevel=4&previewMode=true";
			
			return retURL;
		}




		
	}

}
