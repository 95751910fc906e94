/*
 * Registered as a service that builds the legacy index edit form for an index and a
 * new-or-existing flag.
 */
using System;
using Zenranix.Modeler.Core.View.LegacyForms;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui;

[Service]
class LegacyFormFactory : ILegacyFormFactory
{
    public ILegacyForm CreateEditIndexForm(Index index, bool isNew)
    {
        return new EditIndexForm(index, isNew);
    }
}
