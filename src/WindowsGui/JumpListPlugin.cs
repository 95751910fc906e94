/*
 * Mirrors the recent projects from the settings into the jump list category "Recent projects".
 * Init fills the list only when the application has none yet, then subscribes to the settings
 * events for added, removed and cleared projects. Each change rebuilds or edits the items and
 * commits them through the jump list manager.
 */
using Zenranix.Common;
using System;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Plugins.Gui;
using Zenranix.Modeler.Utility;
using System.Linq;
using System.Windows.Shell;
using System.Collections.Generic;

namespace Zenranix.Modeler.WindowsGui;

[Service]
class JumpListPlugin : GuiPluginBase
{
    private readonly IAppDescriptionProvider appDescriptionProvider;
    private readonly IModelerSettingsManager modelerSettingsManager;
    private readonly IJumpListManager jumpListManager;

    public JumpListPlugin(
        [NotNull] IAppDescriptionProvider appDescriptionProvider, 
        [NotNull] IModelerSettingsManager modelerSettingsManager, 
        [NotNull] IJumpListManager jumpListManager
    )
    {
        this.appDescriptionProvider = appDescriptionProvider ?? throw new ArgumentNullException(nameof(appDescriptionProvider));
        this.modelerSettingsManager = modelerSettingsManager ?? throw new ArgumentNullException(nameof(modelerSettingsManager));
        this.jumpListManager = jumpListManager ?? throw new ArgumentNullException(nameof(jumpListManager));
    }

    public override void Init()
    {
        if (jumpListManager.JumpList == null)
        {
            jumpListManager.InitJumpList();
            // AddRecentProject puts each project at the front, so adding the first ten in reverse
            // keeps the settings order. For A, B, C the adds run C, B, A and the result is A, B,
            // C.
            foreach (var p  in modelerSettingsManager.Settings.GetRecentProjects().Take(10).Reverse())
            {
                AddRecentProject(p);
            }
        }
        
        // The subscriptions are made even when a jump list already existed, so later changes still
        // reach it.
        modelerSettingsManager.Settings.RecentProjectAdded += AddRecentProject;
        modelerSettingsManager.Settings.RecentProjectRemoved += RemoveRecentProject;
        modelerSettingsManager.Settings.RecentProjectsCleared += ClearRecentProject;
    }

    private void AddRecentProject(string projectFilePath)
    {
        // The path is quoted so that a path with spaces reaches the application as a single
        // argument.
        var jumpTask = new JumpTask
        {
            Title = appDescriptionProvider.GetOnDiskAppDescription(projectFilePath).Caption,
            Arguments = $"\"{projectFilePath}\"",
            CustomCategory = "Recent projects"
        };
        var newjumpItems = new List<JumpTask> { jumpTask };
        // The new task is followed by at most nine existing tasks, so the list never exceeds ten.
        // An entry with the same category and arguments is dropped, so a project added again moves
        // to the front: [B, C] plus C gives [C, B].
        foreach (var item in jumpListManager.JumpList.JumpItems.OfType<JumpTask>().Take(9))
        {
            if (!newjumpItems.Any(j => j.CustomCategory == item.CustomCategory && j.Arguments == item.Arguments))
            {
                newjumpItems.Add(item);
            }
        }
        jumpListManager.JumpList.JumpItems.Clear();
        jumpListManager.JumpList.JumpItems.AddRange(newjumpItems);
        jumpListManager.ApplyChanges();
    }

    private void RemoveRecentProject(string projectFilePath)
    {
        // The match uses the same quoted argument that AddRecentProject builds. When nothing
        // matches, the null item is passed to Remove, which removes nothing.
        var jumpTask = jumpListManager.JumpList.JumpItems.OfType<JumpTask>().FirstOrDefault(i => i.Arguments == $"\"{projectFilePath}\"");
        jumpListManager.JumpList.JumpItems.Remove(jumpTask);
        jumpListManager.ApplyChanges();
    }

    private void ClearRecentProject()
    {
        // Every jump item is removed, not only those in the recent projects category.
        jumpListManager.JumpList.JumpItems.Clear();
        jumpListManager.ApplyChanges();
    }
}
