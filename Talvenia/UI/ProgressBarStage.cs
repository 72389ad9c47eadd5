/*
 * Describes one named stage of a progress display: its range and the span of percentages it
 * covers.
 */
using System;

namespace Talvenia
{
    namespace UI
    {
        public class ProgressBarStage
        {
        #region Public Member Variables

            public string Name;
            public int Range;
            public int StartPercentage;
            public int EndPercentage;

        #endregion

        #region Constructors

            public ProgressBarStage() { }

            /// <summary>
            /// Only the name and range are set here; StartPercentage and EndPercentage stay 0 until
            /// assigned.
            /// </summary>
            public ProgressBarStage(string name, int range)
            {
                Name = name;
                Range = range;
            }

        #endregion
        }
    }
}
