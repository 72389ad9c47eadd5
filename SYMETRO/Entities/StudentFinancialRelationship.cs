/*
 * Extends a student relationship with a FeesBillPayerStudent that holds the bill-payer details.
 * Populate, Assign and Valid each run the base version first and then do the same step for the
 * payer object, while the save XML covers only the payer part.
 */
namespace SYMETRO.Entities{
using System.Data;

/// <summary>
/// This class inherits from StudentRelationshipExt
/// It is required because the feesBillPayerStudent entity was hooked onto the base class.
/// Since not all Student Relationships are also financial relationships this
/// class is required.
/// </summary>
public class StudentFinancialRelationship : StudentRelationshipExt
{
		//-------------------------------------------------------------------
        private FeesBillPayerStudent feesBillPayerStudent = new FeesBillPayerStudent();

        /// <summary>
        /// Field initializers run before the base constructor, so the payer object already exists
        /// if base(row) calls the overridden Populate.
        /// </summary>
        public StudentFinancialRelationship (DataRow row) : base(row) { }

        /// <summary>
        /// Only this constructor sets PayerID and links the payer back to this relationship; the
        /// DataRow constructor's body does neither.
        /// </summary>
        public StudentFinancialRelationship (int personID) : base(personID)
        {
            feesBillPayerStudent.PayerID = personID;
            feesBillPayerStudent.AssignSocialRelationship(this);
        }

        public FeesBillPayerStudent FeesBillPayerStudent
        {
            get {return feesBillPayerStudent;}
            // Replacing the payer object links it back to this relationship again.
            set
            {
                feesBillPayerStudent = value;
                feesBillPayerStudent.AssignSocialRelationship(this);
            }
        }
    //-------------------------------------------------------------------
    
	public override void Populate(DataRow dataRow)
	{
        base.Populate(dataRow);
        feesBillPayerStudent.Populate(dataRow);
	}

	//-------------------Assignment Routines------------------------------


	/// <summary>
	/// Takes socialRelationship parameter as outbound parameter for export
	/// to other systems
	/// </summary>
	public void Assign (StudentRelationship studentRelationship)
	{
        // A relationship that is not a StudentRelationshipExt is ignored, and nothing is copied.
        StudentRelationshipExt studentRelationshipExt = studentRelationship as StudentRelationshipExt;

        if (studentRelationshipExt !=  null)
            assign (studentRelationshipExt);
	}

    public override void Assign(StudentRelationshipExt studentRelationshipExt)
    {
        assign(studentRelationshipExt);
	}

    private void assign (StudentRelationshipExt studentRelationshipExt)
    {
        base.Assign (studentRelationshipExt);

		// Payer details are copied only when the source is also a StudentFinancialRelationship;
		// otherwise only the base fields are assigned.
		StudentFinancialRelationship studentFinancialRelationship = studentRelationshipExt as StudentFinancialRelationship;

        if (studentFinancialRelationship != null)
            feesBillPayerStudent.Assign (studentFinancialRelationship.feesBillPayerStudent);
    }

	//-------------------Validation---------------------------------------

	public override bool Valid()
	{
		bool result = base.Valid ();

		// The payer details are validated only when BillPayerAttribute is true; otherwise the base
		// check alone decides.
		if (this.BillPayerAttribute.Value)
			result = result && this.FeesBillPayerStudent.Valid ();

		return result;
	}


	/// <summary>
	/// Writes only the payer fields, not the base relationship.
	/// </summary>
	public void BuildStudentFinancialRelationshipSaveXML (DatabaseXMLParameter xmlParameter)
	{
		feesBillPayerStudent.GenerateXML(xmlParameter);
	}

    public static string[] GetFinancialXMLColumnNames ()
    {
        return FeesBillPayerStudent.GetXMLColumnNames ();
    }
}
}
