/*
 * Event data that hands listeners a ribbon layout editor and forwards its undo and redo counts.
 */
using System;
using Grasshopper.GUI.Base;
using Rhino;
using Grasshopper.GUI.Ribbon;

namespace Grasshopper.GUI {

    public class GH_RibbonLayoutEditorUndoRedoEventArgs : EventArgs {

        private GH_RibbonLayoutEditor m_owner;
   
        public GH_RibbonLayoutEditorUndoRedoEventArgs(GH_RibbonLayoutEditor owner) {
            this.m_owner = owner;
        }
   
		public GH_RibbonLayoutEditor Editor {
			get {
				return this.m_owner;
			}
		}

		/// <summary>
		/// Read from the editor at each access, not captured when the args were built.
		/// </summary>
		public int UndoCount {
			get {
				return this.m_owner.UndoCount;
			}
		}
        public int RedoCount {
			get {
				return this.m_owner.RedoCount;
			}
		}
    }
}
