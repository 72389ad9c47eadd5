/*
 * A lookup value that passes id, code, description and active straight to AbstractLookup.
 */
namespace SYMETRO.Entities
{
	public class FeesPupilStatus : AbstractLookup
	{
        public FeesPupilStatus(int id, string code, string description, bool active)
            :base (id, code, description, active)
        {                
        }            
	}
}
