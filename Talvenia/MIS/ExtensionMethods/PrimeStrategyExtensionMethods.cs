using System;
using System.Linq;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.ExtensionMethods
{
    /// <summary>
    /// Provides extension methods for the PrimeStrategy type.
    /// </summary>
    public static class PrimeStrategyExtensionMethods
    {
        /// <summary>
        /// For the specified strategy, determine whether contacts with parental responsibilities need
        /// to be prioritised, regardless of whether they are Prime or not.
        /// </summary>
        /// <param name="strategy"></param>
        /// <returns></returns>
        public static bool ImportAllContactsWithParentalResponsability(this PrimeStrategy strategy)
        {
            // Strategy3, Strategy4 and Strategy5 are the ones whose inclusion or prime rules look
            // at parental responsibility; any new enum member must be added here or this throws.
            switch (strategy)
            {
                case PrimeStrategy.Strategy1:
                case PrimeStrategy.Strategy2:
                    return false;

                case PrimeStrategy.Strategy3:
                case PrimeStrategy.Strategy4:
                case PrimeStrategy.Strategy5:
                    return true;

                default:
                    throw new InvalidOperationException("Strategy not recognised.");
            }
        }


        /// <summary>
        /// For the specified contact and highest-available contact priority to import, determines
        /// whether the contact should be considered Prime, and therefore treated as Prime/2-way (if, of course,
        /// the student is at least one-way mapped).
        /// </summary>
        /// <param name="strategy">The prime strategy to use to determine whether the contact is prime.</param>
        /// <param name="priorityString">The contact's priority, as retrieved from SYMETRO' StudentContact.Priority field.</param>
        /// <param name="hasParentalResponsability">Whether the contact has parental responsabilities.  This value comes from 
        /// the StudentContact.InLoco who the contact is linked to.</param>
        /// <param name="mininmumPriorityToImport">The highest-available contact priority to import.  This priority is configured
        /// setting in Connection Tool.</param>
        /// <returns>True is the contact should be considered prime, false otherwise.</returns>
        public static bool IsContactPrime(this PrimeStrategy strategy, string priorityString, bool hasParentalResponsability, int mininmumPriorityToImport)
        {
            // A null or empty priority becomes 999999, so it never equals 1 and is never within
            // any realistic minimum to import. A non-numeric value makes int.Parse throw
            // FormatException.
            int contactPriority = string.IsNullOrEmpty(priorityString) ? 999999 : int.Parse(priorityString);

            // Lower numbers mean higher priority: with a minimum to import of 3, priorities 1, 2
            // and 3 pass and 4 does not.
            switch (strategy)
            {
                case PrimeStrategy.Strategy1:

                    /*
                     * Returns true where the contact has priority 1.  
                     */

                    return contactPriority == 1;

                case PrimeStrategy.Strategy2:

                    /*
                     * Returns true where the contact has priority 1 AND the student-contact relationship indicates
                     * that the contact has parental responsibilities.
                     */

                    return hasParentalResponsability && contactPriority == 1;

                // Parental responsibility is required, so a priority 1 contact without it is not
                // prime under this strategy.
                case PrimeStrategy.Strategy3:

                    /*
                     * Returns true of the contact has parental responsibilities AND has priority at least the minimum to import.
                     */

                    return hasParentalResponsability && mininmumPriorityToImport >= contactPriority;

                case PrimeStrategy.Strategy4:

                    /*
                     * Returns true if the contact has priority 1.  We mirror the implementation in Strategy 1 which ignores
                     * other settings.
                     */

                    return contactPriority == 1;

                // && binds tighter than ||, so this reads (responsibility and within minimum) or
                // priority 1; priority 1 is prime even without responsibility.
                case PrimeStrategy.Strategy5:

                    /*
                     * Returns true if the contact has priority 1 (override), or if they have parental responsabilities and
                     * their priority is at least the minimum to import.
                     */

                    return hasParentalResponsability && (mininmumPriorityToImport >= contactPriority) || (contactPriority == 1);

                // Thrown for any enum value not listed; all three methods must be kept in step
                // when strategies are added.
                default:
                    throw new InvalidOperationException("Strategy not recognised.");
            }
        }

        /// <summary>
        /// For the specified contact and highest-available contact priority to import, determines
        /// whether the contact should be sent to the Sync Gateway Service as a Prime or Non-Prime, and not discarded.
        /// </summary>
        /// <param name="strategy">The prime strategy to use to determine whether the contact should be sent to the Sync Gateway
        /// Service as a Prime/1-Way, Non-Prime/0-Way or discarded altogether.</param>
        /// <param name="priorityString">The contact's priority, as retrieved from SYMETRO' StudentContact.Priority field.</param>
        /// <param name="hasParentalResponsability">Whether the contact has parental responsabilities.  This value comes from 
        /// the StudentContact.InLoco who the contact is linked to.</param>
        /// <param name="mininmumPriorityToImport">The highest-available contact priority to import.  This priority is configured
        /// setting in Connection Tool.</param>
        /// <returns></returns>
        public static bool IsContactToBeIncluded(this PrimeStrategy strategy, string priorityString, bool hasParentalResponsability, int mininmumPriorityToImport)
        {
            // Same 999999 default as IsContactPrime, so contacts without a priority are excluded
            // by every strategy here unless the minimum to import is at least 999999.
            int contactPriority = string.IsNullOrEmpty(priorityString) ? 999999 : int.Parse(priorityString);

            switch (strategy)
            {
                case PrimeStrategy.Strategy1:

                    /*
                     * Returns true if the contact has priority at least the minimum to import.
                     */

                    return mininmumPriorityToImport >= contactPriority;

                case PrimeStrategy.Strategy2:

                    /*
                     * Returns true if the contact has priority at least the minimum to import.
                     */

                    return mininmumPriorityToImport >= contactPriority;

                // The second operand is the same test as mininmumPriorityToImport >=
                // contactPriority, so the result depends on priority alone and matches Strategy1.
                case PrimeStrategy.Strategy3:

                    /*
                     * Returns true where the contact has parental responsibilities AND has priority at least the minimum to import,
                     * or where the contact has priority at least the minimum to import.
                     */

                    return (hasParentalResponsability && mininmumPriorityToImport >= contactPriority) || !(mininmumPriorityToImport < contactPriority);

                case PrimeStrategy.Strategy5:

                    /*
                     * Returns true where the contact has parental responsibilities AND has priority at least the minimum to import,
                     * or where the contact has priority at least the minimum to import.
                     */

                    return (hasParentalResponsability && mininmumPriorityToImport >= contactPriority) || !(mininmumPriorityToImport < contactPriority);

                // Unlike Strategy1 to Strategy3, a priority 1 contact is included here even when
                // the minimum to import is below 1.
                case PrimeStrategy.Strategy4:

                    /*
                     * Returns true if
                     *      The contact has parental responsibilities AND at least a priority to import
                     *      OR if the contact is the main contact
                     */

                    return (hasParentalResponsability && mininmumPriorityToImport >= contactPriority) || (contactPriority == 1);

                default:
                    throw new InvalidOperationException("Strategy not recognised.");
            }
        }
    }
}
