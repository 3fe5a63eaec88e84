/*
 * Holds exactly one newsfeed operation. The first setter called among Write, Change, PrefixDelete,
 * Delete and RangeDelete records its kind in Type and stores the value. Any later call to any
 * setter throws InvalidOperationException. Type stays null until then, so readers should switch on
 * Type and read the matching property, since the other properties stay null.
 */
using System;

namespace Drive2.ServiceModel.Newsfeed
{
    public sealed class DriveDocumentOperation
    {
        /// <summary>
        /// The setter is private; each operation setter assigns it once per instance.
        /// </summary>
        public DriveDocumentOperationType? Type {get; private set;}

        private WriteOperation write;
        private ChangeOperation change;
        private DeleteOperation delete;
        private PrefixDeleteOperation prefixDelete;
        private RangeDeleteOperation rangeDelete;


        public WriteOperation Write {
            get => write;
            set {
                // Setting the same property a second time also throws, and assigning null still
                // fixes Type.
                if (Type != null)
                    throw new InvalidOperationException();
                
                Type = DriveDocumentOperationType.Write;
                write = value;
            }
        }

        public ChangeOperation Change {
            get => change;
            set {
                if (Type != null)
                    throw new InvalidOperationException();
                
                Type = DriveDocumentOperationType.Change;
                change = value;
            }
        }
       
        /// <summary>
        /// Setting this obsolete property follows the same one-shot rule as the others.
        /// </summary>
        [Obsolete]
        public PrefixDeleteOperation PrefixDelete {
            get => prefixDelete;
            set {
                if (Type != null)
                    throw new InvalidOperationException();
                
                Type = DriveDocumentOperationType.PrefixDelete;
                prefixDelete = value;
            }
        }

        public DeleteOperation Delete {
            get => delete;
            set {
                if (Type != null)
                    throw new InvalidOperationException();
                
                Type = DriveDocumentOperationType.Delete;
                delete = value;
            }
        }

        public RangeDeleteOperation RangeDelete {
            get => rangeDelete;
            set {
                if (Type != null)
                    throw new InvalidOperationException();
                
                Type = DriveDocumentOperationType.RangeDelete;
                rangeDelete = value;
            }
        }
    }
}
