using System.ComponentModel;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>
    /// What the app details page binds to: the links of its GitHub tab, set once the app has loaded.
    /// </summary>
    public class AppDetailsDataContext : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string GitHubUrl { get; private set; }
        public string GitHubIssuesUrl { get; private set; }

        /// <summary>The repository's URL, or null when the app has none.</summary>
        public void SetGitHubInfo(string repositoryUrl)
        {
            GitHubUrl = repositoryUrl;
            GitHubIssuesUrl = repositoryUrl == null ? null : repositoryUrl.TrimEnd('/') + "/issues";
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(GitHubUrl)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(GitHubIssuesUrl)));
        }
    }
}
