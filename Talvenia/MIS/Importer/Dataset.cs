using System;
using System.Collections.Generic;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Importer
{
    /// <summary>
    /// Holds a named dataset: two loaders, one for SYMETRO and one for the service, the data they
    /// return, and the sync actions computed for it.
    /// </summary>
    public class Dataset
    {
        public Dataset(string name,
                       Func<ImportSettings, List<TalveniaDataObject>> symetroAction,
                       Func<ImportSettings, List<TalveniaDataObject>> talveniaAction,
                       bool persistData = false)
        {
            Name = name;
            SymetroAction = symetroAction;
            TalveniaAction = talveniaAction;
            PersistData = persistData;
        }

        public string Name { get; set; }
        public bool PersistData { get; set; }
        public Func<ImportSettings, List<TalveniaDataObject>> SymetroAction { get; set; }
        public Func<ImportSettings, List<TalveniaDataObject>> TalveniaAction { get; set; }
        public List<TalveniaDataObject> SymetroData { get; set; }
        public List<TalveniaDataObject> TalveniaData { get; set; }
        public List<SyncAction> SyncActions { get; set; }

        /// <summary>
        /// Loads the SYMETRO data first and then the service data, overwriting both lists each time it
        /// is called. SyncActions is not set here.
        /// </summary>
        public void Process(ImportSettings importSettings)
        {
            SymetroData = SymetroAction.Invoke(importSettings);
            TalveniaData = TalveniaAction.Invoke(importSettings);
        }
    }
}
