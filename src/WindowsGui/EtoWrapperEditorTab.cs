using Zenranix.Modeler.Common;
using System;
using Eto.Forms;
using Zenranix.Modeler.Core.View.TabbedEditors;
using System.Windows;

namespace Zenranix.Modeler.WindowsGui;
class EtoWrapperEditorTab : WpfModelerTab, IEditorTab
{
    #region Constructor

    public EtoWrapperEditorTab(ITabbedEditor editor, IEditorTabClosingBehavior closingBehavior)
    {
        Editor = editor;
        ClosingBehavior = closingBehavior;
        // Only an editor with Eto content can be turned into native WPF content. Any other editor
        // gets a tab with no content, title or Closed handler.
        if (!(Editor.Content is Control editorContent))
        {
            return;
        }
        var frameworkElement = Eto.Forms.WpfHelpers.ToNative(editorContent, true);
        SetTabContent(frameworkElement);
        this.Text = Editor.Title;
        this.Closed += OnClosed;
        // The title and its modified marker follow the editor's changes.
        Editor.TitleChanged += ModelerGui.Instance.UpdateTabs;
    }

    #endregion

    #region ITabbedEditor

    public ITabbedEditor Editor { get; }

    #endregion

    #region IEditorTab

    public override void Open()
    {
        base.Open();
        Editor.Shown();
    }

    private void OnClosed(object sender, EventArgs e)
    {
        //Raise Application focus event if focus is moved out of all tabbed editor
        if (ModelerGui.Instance.MainForm.GetActiveTabbedEditorControl() == null) 
        {
            ModelerGui.Instance.RaiseActiveEditorTabChanged(null);
        }

        Editor.TitleChanged -= ModelerGui.Instance.UpdateTabs;
        ModelerGui.Instance.UpdateForActiveTab(true);
        Editor.OnTabClosed();
    }

    bool IEditorTab.Close()
    {
        return base.Close();
    }

    void IEditorTab.Activate()
    {
        base.Activate();
    }

    public IEditorTabClosingBehavior ClosingBehavior { get; }

    #endregion
}
