/*
 * A print-option lookup whose change clearing, validation, change detection and undo go to the
 * AbstractAttribute helpers. Its collection is prefilled with two options, id 1 code CP and id 2
 * code OC. The collection's Changed and Valid loops short-circuit at the first member that settles
 * the result. Item uses an as-cast, so an element that is not a FeesPrintOption comes back as
 * null.
 */
using SYMETRO.Data;
using SYMETRO.Entities.ValidationHelpers;

namespace SYMETRO.Entities
{
	public class FeesPrintOption: AbstractLookup, IValidateable
	{
        public FeesPrintOption(int id, string code, string description, bool active)
            :base(id, code, description, active)
        {
        }

        #region IValidateable Members
        
        public void ClearChangeFlags()
        {
            AbstractAttribute.ClearChangeFlags(this);
        }

        public bool Valid()
        {
            return AbstractAttribute.Valid(this);
        }

        public bool Changed()
        {
            return AbstractAttribute.Changed(this);
        }

        public void UndoChanges()
        {
            AbstractAttribute.UndoChanges(this);
        }

        #endregion
	}

    public class FeesPrintOptions : AbstractCollection
    {
       public FeesPrintOptions()
        {
            Add(new FeesPrintOption(1, "CP", "New Bills", true));
            Add(new FeesPrintOption(2, "OC", "Only Changed", true));
        }


        public void Add(FeesPrintOption printOption)
        {
            // Casts to the interface type so that the base collection's Add receives it.
            base.Add((IIDCodeDescriptionEntity)printOption);
        }

        public override IIDCodeDescriptionEntity Item(int index)
        {
            return base.Item(index) as FeesPrintOption;
        }

        public bool Changed()
        {
            bool changed = false;
            foreach (FeesPrintOption item in this)
            {
                changed = changed || item.Changed();
            }
            return changed;
        }
        public bool Valid()
        {
            bool valid = true;
            foreach (FeesPrintOption item in this)
            {
                valid = valid && item.Valid();
            }
            return valid;
        }
        public void ClearChangeFlags()
        {
            foreach (FeesPrintOption item in this)
            {
                item.ClearChangeFlags();
            }
        }
        public void UndoChanges()
        {
            foreach (FeesPrintOption item in this)
            {
                item.UndoChanges();
            }
        }
    }
}
