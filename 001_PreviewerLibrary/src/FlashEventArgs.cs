/*
 * Carries one call from the Flash movie: the command name and the ordered list of argument
 * strings, both set once at construction.
 */
using System;
using System.Collections;
using System.Windows.Forms;


namespace PreviewerLibrary
{
	public class FlashEventArgs : System.EventArgs
	{
		private readonly string commandName;
		private readonly ArrayList paramList;	
		

		public FlashEventArgs(string commandName, ArrayList paramList)
		{
			this.commandName = commandName;
			this.paramList = paramList;			
		}

		public String CommandName{
			get {return commandName;}
		}

		public ArrayList ParamList{
			get {return paramList;}
		}
	}
}
