/*
 * Builds a small model and exports it. The model has an enumeration, three entities, a
 * generalization and an association, plus one document of each action kind and a workflow. The
 * output is parsed as XML to check the XHTML root, the order of the h4 headings, and specific
 * escaped and linked fragments. The second test checks that the file system service refuses writes
 * outside an allowed-path scope and accepts them only inside the WithAllowedPath callback.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using Zenranix.Modeler.CodeActions;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Documentation;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.JavaScriptActions;
using Zenranix.Modeler.MainWindow;
using Zenranix.Modeler.Microflows;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Workflows.Model;
using Attribute = Zenranix.Modeler.DomainModels.Attribute;

namespace Zenranix.Modeler.Tests.Documentation
{
	/// <summary>
	/// Export Documentation: one XHTML document of the app's modules, written only where the file system allows.
	/// </summary>
	public class DocumentationTests : AppTest
	{
		[Fact]
		public void ExportWritesOneDocumentOfTheModules()
		{
			var project = OpenNewBlankApp();
			var module = project.GetModules().Single();
			var domainModel = module.DomainModel;
			var status = new Enumeration { Name = "CustomerStatus" };
			// The caption comes from the en_US translation. The export is expected to show it next
			// to the value name in one table row.
			status.Values.Add(new EnumerationValue { Name = "Active", CaptionText = { Items = { new Translation { LanguageCode = "en_US", Text = "Active customer" } } } });
			project.AddDocument(module, status);
			var customer = domainModel.AddEntity(new Entity { Name = "Customer", Documentation = "Buys <things>.\nPays on delivery." });
			customer.Attributes.Add(new Attribute { Name = "FullName", Value = { DefaultValue = "Nobody" } });
			customer.Attributes.Add(new Attribute { Name = "Status", Type = new EnumerationAttributeType { EnumerationId = status.ID } });
			// VipCustomer's generalization points at Customer by ID. The export turns that ID into
			// an anchor link to Customer.
			var vip = domainModel.AddEntity(new Entity { Name = "VipCustomer", GeneralizationBase = { GeneralizationId = customer.ID } });
			var order = domainModel.AddEntity(new Entity { Name = "Order" });
			// Order is the parent and Customer the child. The expected row links the association
			// name to the child's ID and labels it One-to-many.
			domainModel.Associations.Add(new Association { Name = "Order_Customer", ParentId = order.ID, ChildId = customer.ID });
			project.AddDocument(module, new Microflow { Name = "ACT_PlaceOrder", ReturnType = "Boolean", Parameters = { new MicroflowParameter { Name = "Order", Type = "MyFirstModule.Order" } } });
			project.AddDocument(module, new JavaAction { Name = "JA_SendMail", TypeParameters = { new TypeParameter { Name = "Recipient" } }, Parameters = { new CodeActionParameter { Name = "Address", Type = "String" } } });
			project.AddDocument(module, new JavaScriptAction { Name = "JSA_ShowToast" });
			project.AddDocument(module, new Workflow { Name = "WF_ApproveOrder", ContextEntityId = order.ID });
			var path = Path.Combine(folder, "Shop.html");

			Get<IDocumentationExporter>().Export(project, path);

			var html = File.ReadAllText(path);
			// XDocument.Parse throws on any unclosed tag or unescaped character, so this line also
			// checks that the export is well-formed XML.
			var document = XDocument.Parse(html);
			XNamespace xhtml = "http://www.w3.org/1999/xhtml";
			Assert.Equal(xhtml + "html", document.Root.Name);
			var headings = document.Descendants(xhtml + "h4").Select(h => h.Value).ToList();
			// Headings are grouped by document kind with entities first, and entities are sorted
			// by name. That gives Customer, Order, VipCustomer, even though VipCustomer was added
			// before Order.
			Assert.Equal(new[] { "Entity Customer", "Entity Order", "Entity VipCustomer", "Enumeration CustomerStatus", "Microflow ACT_PlaceOrder",
				"Java action JA_SendMail", "JavaScript action JSA_ShowToast", "Workflow WF_ApproveOrder" }, headings);
			// The angle brackets in the documentation are escaped, and the newline becomes a br
			// element.
			Assert.Contains("Buys &lt;things&gt;.<br/>Pays on delivery.", html);
			Assert.Contains("<a href=\"#" + customer.ID + "\">its generalization</a>", html);
			Assert.Contains("<a href=\"#" + status.ID + "\">CustomerStatus</a>", html);
			Assert.Contains("<a href=\"#" + customer.ID + "\">Order_Customer</a></td><td>One-to-many</td>", html);
			Assert.Contains("<a href=\"#" + order.ID + "\">Order</a>", html);
			Assert.Contains("<td>Active</td><td>Active customer</td>", html);
			Assert.Contains("<code>Recipient</code>", html);
			Assert.Contains("This JavaScript action has no parameters.", html);
			Assert.Contains("<td>FullName</td><td>String</td><td>Nobody</td>", html);
		}

		[Fact]
		public void TheFileSystemWritesOnlyToAllowedPaths()
		{
			var fileSystem = Get<IFileSystem>();
			var path = Path.Combine(folder, "allowed.txt");

			// The same write is tried before the scope, inside it and after it. The third throw
			// shows that the permission ends when the callback returns.
			Assert.Throws<UnauthorizedAccessException>(() => fileSystem.WriteAllText(path, "no"));
			((IHasWhitelist)fileSystem).WithAllowedPath(path, () => fileSystem.WriteAllText(path, "yes"));
			Assert.Throws<UnauthorizedAccessException>(() => fileSystem.WriteAllText(path, "no"));

			// The file holds only the text written inside the allowed scope.
			Assert.Equal("yes", File.ReadAllText(path));
		}
	}
}
