/*
 * Exercises the XML configuration compare and merge, and the serialization and compression
 * helpers. A saved model and a model to save are filled with objects that are updated, new or
 * removed. CompareModels lists the conflicts between the two models. ApplyChangesInModel then
 * folds the changes into the saved model and leaves its dirty list empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using JalvaTec.Core.XmlConfiguration;
using JalvaTec.Core2.Util;
using Xunit;

namespace LorlaTra.Tests
{
    // JalvaTec.Core (021): XML configuration compare/merge and the utility helper.
    public class CoreTests
    {
        /// <summary>
        /// The abstract hooks are left empty so the model can be built; the test fills only
        /// AllObjects.
        /// </summary>
        private class Model : BaseXmlModel
        {
            public override void AddCustomObject(BaseXmlObject bxo) { }
            public override void UpdateCustomObject(BaseXmlObject bxo) { }
            public override void DeleteCustomObject(BaseXmlObject bxo) { }
            public override void Serialized() { }
            public override void Deserialized() { }
        }

        [Fact]
        public void CompareReportsConcurrentChangesAndMergeAppliesDirtyObjects()
        {
            var id = Guid.NewGuid();
            var saved = new Model();
            saved.AllObjects.Add(new BaseXmlObject { Id = id, Name = "a", Version = 3 });
            var deletedId = Guid.NewGuid();
            saved.AllObjects.Add(new BaseXmlObject { Id = deletedId, Name = "d", Version = 1 });

            var toSave = new Model();
            var changed = new BaseXmlObject { Id = id, Name = "a2", Version = 3 };
            toSave.AllObjects.Add(changed);
            // It is updated while at Version 3, the same as the saved copy, so CompareModels
            // reports it as Changed.
            toSave.AllObjects.Update(changed);
            var inserted = new BaseXmlObject { Name = "new" };
            toSave.AllObjects.Add(inserted);
            // gone has an Id the saved model never held, so updating it yields DeletedAndChanged.
            var gone = new BaseXmlObject { Id = Guid.NewGuid(), Name = "gone", Version = 1 };
            toSave.AllObjects.Add(gone);
            toSave.AllObjects.Update(gone);
            var removed = new BaseXmlObject { Id = deletedId, Name = "d", Version = 2 };
            toSave.AllObjects.Add(removed);
            toSave.AllObjects.Remove(removed);

            var incidents = new List<ChangeIncident>();
            XmlConfigurationHelper.CompareModels(saved, toSave, incidents);
            Assert.Equal(2, incidents.Count);
            Assert.Contains(incidents, i => i.ToSaveObject == changed && i.IncidentType == ChangeIncidentEnum.Changed);
            Assert.Contains(incidents, i => i.ToSaveObject == gone && i.IncidentType == ChangeIncidentEnum.DeletedAndChanged);

            // Raising the version from 3 to 4, above the saved 3, clears the Changed incident and
            // leaves only gone's.
            changed.Version = 4;
            incidents.Clear();
            XmlConfigurationHelper.CompareModels(saved, toSave, incidents);
            Assert.Single(incidents);

            XmlConfigurationHelper.ApplyChangesInModel(saved, toSave);
            Assert.Equal("a2", saved.AllObjects.FindObject(id).Name);
            Assert.Equal(4, saved.AllObjects.FindObject(id).Version);
            Assert.NotNull(saved.AllObjects.FindObject(inserted.Id));
            Assert.Null(saved.AllObjects.FindObject(deletedId));
            Assert.Empty(saved.AllObjects.DirtyObjects);
        }

        public class Sample
        {
            public string Text;
        }

        [Fact]
        public void UtilityHelperSerializesAndCompresses()
        {
            // "ação" carries non-ASCII characters through serialization, compression and their
            // reverses.
            string xml = UtilityHelper.XmlSerialization(new Sample { Text = "ação" });
            Assert.Equal("ação", ((Sample)UtilityHelper.XmlDeserialization(typeof(Sample), xml)).Text);

            var stream = new MemoryStream();
            UtilityHelper.Compress(xml, Encoding.UTF8, stream);
            // Rewinding is needed so Decompress reads from the first written byte rather than from
            // wherever writing stopped.
            stream.Position = 0;
            Assert.Equal(xml, UtilityHelper.Decompress(Encoding.UTF8, stream));
        }
    }
}
