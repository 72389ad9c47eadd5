/*
 * Holds FeesChargeCalculationMethod entries loaded from a data table and applies change tracking
 * across all of them. Each change-management method walks the base enumerator by hand, casts each
 * item, calls the same-named method on it, and disposes the enumerator in a finally block, as a
 * foreach would.
 */
using System;
using System.Collections;
using System.Data;
using SYMETRO.Entities;

namespace SYMETRO.Entities
{
	public class FeesChargeCalculationMethods : AbstractCollection
	{
		#region Constructors
        public FeesChargeCalculationMethods() : base()
		{
			
		}

		/// <summary>
		/// Constructor to create a collection from a data table of data rows.
		/// </summary>
		public FeesChargeCalculationMethods( DataTable dataTable ) : base()
		{
		    // Clear runs before loading so the collection holds only the rows of this table.
		    Clear();

			// An empty table leaves an empty collection; each row becomes one entry added through
			// the IIDCodeDescriptionEntityCollection interface.
			foreach ( DataRow dataRow in dataTable.Rows ) 
			{
				((IIDCodeDescriptionEntityCollection)this).Add( new FeesChargeCalculationMethod( dataRow ) );
			}
		}
		#endregion

		#region Change Management Methods

		public bool Changed() 
		{	
			bool changed = false;

			IEnumerator enumerator = GetEnumerator();
			try
			{
				while ( enumerator.MoveNext() ) 
				{
					FeesChargeCalculationMethod abstractEntity = (FeesChargeCalculationMethod)enumerator.Current;

					// This short-circuits: once one entry reports a change, Changed is no longer
					// called on the rest. An empty collection reports false.
					changed = changed || abstractEntity.Changed();
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null) disposable.Dispose();
			}
			return changed;
		}

		public bool Valid() 
		{
			bool valid = true;

			IEnumerator enumerator = GetEnumerator();
			try
			{
				while ( enumerator.MoveNext() ) 
				{
					FeesChargeCalculationMethod abstractEntity = (FeesChargeCalculationMethod)enumerator.Current;

					// This short-circuits too: after the first invalid entry, the rest are not
					// validated. An empty collection counts as valid.
					valid = valid && abstractEntity.Valid();
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null) disposable.Dispose();
			}
			return valid;
		}

		public void ClearChangeFlags() 
		{
			IEnumerator enumerator = GetEnumerator();
			try
			{
				while ( enumerator.MoveNext() ) 
				{
					FeesChargeCalculationMethod abstractEntity = (FeesChargeCalculationMethod)enumerator.Current;

					abstractEntity.ClearChangeFlags();
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null) disposable.Dispose();
			}
		}

		public void UndoChanges() 
		{
			IEnumerator enumerator = GetEnumerator();
			try
			{
				while ( enumerator.MoveNext() ) 
				{
					FeesChargeCalculationMethod abstractEntity = (FeesChargeCalculationMethod)enumerator.Current;

					abstractEntity.UndoChanges();
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null) disposable.Dispose();
			}
		}
		#endregion
	}
}
