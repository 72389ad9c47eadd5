using System;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Event Arguments Object to return Batch Summarys to display.
	/// </summary>
	public class BatchSummarysSelectedEventArgs 
	{
		/// <summary>
		/// Holds the caller's collection as given; no copy is taken.
		/// </summary>
		private readonly FeesBatchSummarys entityObject;

		/// <summary>
		/// Create an instance of BatchSummarysSelectedEventArgs class
		/// </summary>
		/// <param name="sums">Sums to set in new instance</param>
		public BatchSummarysSelectedEventArgs(FeesBatchSummarys sums)
		{
			entityObject = sums;
		}

		/// <summary>
		/// Get the Batches in the event args
		/// </summary>
		/// <returns> a FeesBatchSummarys object containing the batches in this event args</returns>
		public FeesBatchSummarys SelectedBatches
		{
			get { return entityObject; }
		}
	}
}
