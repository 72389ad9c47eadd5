using System.Collections.Generic;
using Talvenia.Entities;

namespace LorleNo.SelectAttachementForm
{
    public partial class SymetroDataManager
    {
        /// <summary>The default and future exam seasons read from SYMETRO (null until read).</summary>
        private IList<MISExamSeason> misExamSeasons;
    }
}
