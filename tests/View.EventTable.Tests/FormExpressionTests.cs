/*
 * Builds a RuleExpression for the Ack field with value "1" by reflection and puts it into the
 * FormExpression dialog, which is created over an HD reader that is not connected here. The dialog
 * is shown, the expression is read back, and its value must be unchanged.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace View.EventTable.Tests
{
    public class FormExpressionTests
    {
        static readonly Assembly Asm = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(typeof(FormExpressionTests).Assembly.Location), "View.EventTable.dll"));
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>A rule condition "Acknowledged = False" opened in the condition dialog and confirmed stays "1" (False).</summary>
        [Fact]
        public void ConditionDialogKeepsTheChosenAckValue()
        {
            Type fieldType = Asm.GetType("qualelia.View.EventTable.RuleField", true);
            Type exprType = Asm.GetType("qualelia.View.EventTable.RuleExpression", true);
            Type formType = Asm.GetType("qualelia.View.EventTable.FormExpression", true);
            // Constructor arguments: the Ack member of RuleField and the value string.
            object expr = Activator.CreateInstance(exprType, Enum.Parse(fieldType, "Ack"), "1");
            using (var reader = qualelia.HD.Client.HdClient.CreateReader(qualelia.HD.Common.HdUserType.PdaClient))
            using (var form = (Form)Activator.CreateInstance(formType, new object[] { reader }))
            {
                formType.GetMethod("SetExpression", All).Invoke(form, new[] { expr });
                form.Show();
                // One DoEvents pass lets the shown form handle its pending messages before the
                // expression is read back.
                Application.DoEvents();
                object result = formType.GetMethod("GetExpression", All).Invoke(form, null);
                // Value is read as a public field of the returned expression.
                Assert.Equal("1", (string)exprType.GetField("Value").GetValue(result));
            }
        }
    }
}
