using System.Windows.Forms;
using qualelia.IoConfiguration;
using View.jallaNex;
using Xunit;

public class ConflictTests
{
    // Applying to a qualeliaNet-E device whose owner stamp belongs to another station asks whether to
    // retry; when nobody answers before the timeout (here one second) the answer is no retry. Other
    // conflict types are not asked about.
    [Fact]
    public void OwnerStampQuestionWithoutAnswerMeansNoRetry()
    {
        using (var form = new Form())
        {
            form.Show();
            Assert.Equal(QualeliaNetEConflictResult.No,
                qualeliaNetEConflictHandler.HandleConflict(form, 1000, QualeliaNetEConflictType.OwnerStampMismatch, "Station B"));
            Assert.Equal(QualeliaNetEConflictResult.Invalid,
                qualeliaNetEConflictHandler.HandleConflict(form, 1000, QualeliaNetEConflictType.Invalid));
        }
    }
}
