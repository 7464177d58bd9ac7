/*
 * A base user control that keeps its own sorted list of child controls, keyed by control ID, and
 * exposes an ApplicationBag held in Application state under the key "ApplicationBag". PutControl
 * fills the list and GetControl reads it back.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Collections;

namespace MELRANEX.Common.Caching
{
	public class PublicUserControl : System.Web.UI.UserControl
	{
        #region PROPERTIES

        public SortedList CachedControls
        {
            get { return _cachedControls; }
            set { _cachedControls = value; }
        }

        private SortedList _cachedControls = new SortedList();
        private ApplicationBag _applicationBag;

        public ApplicationBag ApplicationBag 
        { 
            get
            {
                // The field belongs to each instance, so the first read on every new control
                // stores a fresh ApplicationBag in Application state, replacing the earlier one.
                // Each read returns whatever Application holds at that moment.
                if (null == _applicationBag)
                {
                    _applicationBag = new ApplicationBag();
                   Application["ApplicationBag"] =  _applicationBag;
                }
                return (ApplicationBag)Application["ApplicationBag"]; 
            } 
        }
        #endregion

        #region METHODS

        public void PutControl(System.Web.UI.Control Control)
        {
            // SortedList.Add throws on a duplicate or null ID. The message is written to the
            // console, and for a duplicate the control added first stays in the list.
            try
            {
                CachedControls.Add(Control.ID, Control);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public object GetControl(string ID)
        {
            // Returns null for an ID that was never added. A null ID throws.
            return CachedControls[ID]; 
        }
        #endregion
	}
}
