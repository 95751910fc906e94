using Xunit;
using Zenranix.Modeler.Utility.Undo;

namespace Zenranix.Modeler.Tests.Utility
{
	public class UndoTests
	{
		[Fact]
		public void ModifiedFollowsTheSavedStateThroughUndoAndRedo()
		{
			var undoManager = new UndoManager();
			var value = 0;
			var changes = 0;
			undoManager.IsModifiedChanged += () => changes++;

			undoManager.Do("Set one", () => value = 1, () => value = 0);
			undoManager.MarkSaved();
			undoManager.Undo();

			Assert.Equal(0, value);
			Assert.True(undoManager.IsModified);
			Assert.Equal("Set one", undoManager.RedoDescription);
			undoManager.Redo();
			Assert.Equal(1, value);
			Assert.False(undoManager.IsModified);
			Assert.Equal(4, changes);
		}

		[Fact]
		public void GlobalTransactionIsOneStepPerDocument()
		{
			var first = new UndoManager();
			var second = new UndoManager();
			var (a, b, c) = (0, 0, 0);

			new GlobalTransactionManager().Do("Convert", () =>
			{
				first.Do("Set a", () => a = 1, () => a = 0);
				first.Do("Set b", () => b = 1, () => b = 0);
				second.Do("Set c", () => c = 1, () => c = 0);
			});
			first.Do("Set a again", () => a = 2, () => a = 1);
			first.Undo();

			Assert.Equal("Convert", first.UndoDescription);
			first.Undo();
			second.Undo();
			Assert.Equal((0, 0, 0), (a, b, c));
			Assert.False(first.CanUndo);
		}
	}
}
