/*
 * Holds a validated set of changes to a document's fields: values to set and names to remove. The
 * two-argument constructor throws when both collections are null. It then hands each collection to
 * the static validator, which skips a null collection and throws ArgumentException on a blank
 * name, a null value or a null item inside a string-list value. The one-argument constructors
 * chain into it, so every instance passes the same checks; empty collections are accepted.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using Drive2.ServiceModel;
using System.Collections.Generic;

namespace Drive2.Client
{
	public class FieldsPatch
	{
		public FieldsPatch([CanBeNull] IReadOnlyDictionary<string, DriveDocumentValue> fieldsToUpdate,
			[CanBeNull] IReadOnlyList<string> fieldsToDelete)
		{
			if (fieldsToDelete == null && fieldsToUpdate == null)
				throw new ArgumentException("Fields must not be null");

			FieldsValidator.ValidateFields(fieldsToUpdate);
			FieldsValidator.ValidateFieldsNames(fieldsToDelete);
			FieldsToUpdate = fieldsToUpdate;
			FieldsToDelete = fieldsToDelete;
		}

		public FieldsPatch(
			[NotNull] IReadOnlyDictionary<string, DriveDocumentValue> fieldsToUpdate)
			: this(fieldsToUpdate, null)
		{
		}

		public FieldsPatch(
			[NotNull] IReadOnlyList<string> fieldsToDelete)
			: this(null, fieldsToDelete)
		{
		}

		[CanBeNull] public IReadOnlyDictionary<string, DriveDocumentValue> FieldsToUpdate { get; }

		[CanBeNull] public IReadOnlyList<string> FieldsToDelete { get; }
	}

	static class FieldsValidator
	{
		public static void ValidateFields([CanBeNull]IReadOnlyDictionary<string, DriveDocumentValue> fields)
		{
			if (fields == null)
				return;
			foreach (var kvp in fields)
			{
				if (string.IsNullOrWhiteSpace(kvp.Key))
					throw new ArgumentException("Field name can not be empty");

				if (kvp.Value == null)
					throw new ArgumentException("Field value can not be null");

				// Only values held as a List<string> are scanned item by item; for example, a list
				// holding "a" and null is rejected.
				if (kvp.Value.Value is List<string> strings && strings.Any(x => x == null))
					throw new ArgumentException("Values inside string list field can not be null");
			}
		}

		public static void ValidateFieldsNames([CanBeNull]IReadOnlyList<string> names)
		{
			if (names != null && names.Any(string.IsNullOrWhiteSpace))
				throw new ArgumentException("Field name can not be empty");
		}
	}
}
