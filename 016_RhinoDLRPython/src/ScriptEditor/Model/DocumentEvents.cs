/*
 * Provides a static hub of script-editor document events, each keyed by the affected document's
 * Guid. Every Fire method raises its matching event when it has subscribers.
 * NewScriptUserInterfaceArgs is a settable bag for a create flag, file name and script text.
 */
using System;

namespace ScriptEditor.Model
{
    /// <summary>
    /// Being static, subscriptions here are process-wide and last until a handler removes itself.
    /// </summary>
    internal static class DocumentEvents
    {
        public static event Action<Guid> OnSetActiveDocument;
        public static event Action<Guid> OnDocumentModifiedStateChange;
        public static event Action<Guid> OnCloseDocument;
        public static event Action<Guid> OnOpenDocument;
        public static event Action<Guid> OnSaveDocument;
        public static event Action<Guid> OnNewDocument;
        public static event Action<Guid> OnDocumentNameChange;

        public static void FireSetActiveDocument(Guid scriptId)
        {
            // An event with no subscribers is null, so raising it without this check would throw
            // NullReferenceException. Handlers run synchronously on the caller's thread, and any
            // exception they throw propagates out of the Fire method.
            if (OnSetActiveDocument != null)
            {
                OnSetActiveDocument(scriptId);
            }
        }

        public static void FireDocumentModifiedStateChange(Guid scriptId)
        {
            if (OnDocumentModifiedStateChange != null)
            {
                OnDocumentModifiedStateChange(scriptId);
            }
        }

        public static void FireCloseDocument(Guid scriptId)
        {
            if (OnCloseDocument != null)
            {
                OnCloseDocument(scriptId);
            }
        }

        public static void FireOpenDocument(Guid scriptId)
        {
            if (OnOpenDocument != null)
            {
                OnOpenDocument(scriptId);
            }
        }

        public static void FireSaveDocument(Guid scriptId)
        {
            if (OnSaveDocument != null)
            {
                OnSaveDocument(scriptId);
            }
        }

        public static void FireNewDocument(Guid scriptId)
        {
            if (OnNewDocument != null)
            {
                OnNewDocument(scriptId);
            }
        }

        public static void FireDocumentNameChange(Guid scriptId)
        {
            if (OnDocumentNameChange != null)
            {
                OnDocumentNameChange(scriptId);
            }
        }
    }

    /// <summary>
    /// This type has only a parameterless constructor and read-write properties, so callers fill in
    /// and read back whichever values they need.
    /// </summary>
    public class NewScriptUserInterfaceArgs : EventArgs
    {
        public NewScriptUserInterfaceArgs()
        {
        }

        public bool CreateScript { get; set; }
        public string FileName { get; set; }
        public string Script { get; set; }
    }
}
