/*
 * Carries the identity of a clicked media toolbar button as event data. It also has three settable
 * slots: an item index string, a success flag and a list of items. The button kind is fixed at
 * construction and read-only; the other values can be changed at any time.
 */
using System;
using System.Collections;


namespace TORVATIA.Controls
{
    #region Media Toolbar button event
    public class ToolBarButtonClickedEventArgs : EventArgs
    {
        #region Member Var
        public enum ButtonType
        {
            TBTN_ADDIMAGE,
            TBTN_ADDAUDIO,
            TBTN_DEL,
            TBTN_CLEANUP,
            TBTN_ADDIMAGEFOLDER,
            TBTN_ADDAUDIOFOLDER
        }

        ButtonType              m_Button;
        string                  m_sItemIndex;
        bool                    m_bSuccess;
        ArrayList               m_Items;
        #endregion

        /// <summary>
        /// Only the button is set here. ItemIndex and Items stay null, and Success stays false,
        /// until they are assigned.
        /// </summary>
        public ToolBarButtonClickedEventArgs(ButtonType btn)
        {
            m_Button = btn;
        }

        public ButtonType Button
        {
            get
            {
                return m_Button;
            }
        }

        public string ItemIndex
        {
            get
            {
                return m_sItemIndex;
            }
            set
            {
                m_sItemIndex = value;
            }
        }

        public bool Success
        {
            get
            {
                return m_bSuccess;
            }
            set
            {
                m_bSuccess = value;
            }
        }

        /// <summary>
        /// This is an untyped ArrayList, so callers must cast each element when reading it. It is
        /// null unless it has been set.
        /// </summary>
        public ArrayList Items
        {
            get
            {
                return m_Items;
            }
            set
            {
                m_Items = value;
            }
        }
    }
    #endregion
}
