/*
 * Parameters for moving a document: a required move description, rejected when null, and four
 * boolean options that all default to false.
 */
using System;
using Drive2.ServiceModel;
using JetBrains.Annotations;

namespace Drive2.Client
{
	public class MoveDocumentRequest
	{
		public MoveDocumentRequest([NotNull] Move move)
		{
			Move = move ?? throw new ArgumentNullException("move");
		}
		
		[NotNull] public Move Move { get; }
		public bool ReplaceIfExists { get; set; }
		public bool ReplaceChildren { get; set; }
		public bool Recursive { get; set; }
		public bool CompletePathIfAbsent { get; set; }
	}
}
