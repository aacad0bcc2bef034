/*
 * Pairs an ignored abbreviation's text with the base ignored-item data: id, serialized positioned
 * paragraph id, date ignored and user. The id-only constructor serves the factory, which sets the
 * rest through properties.
 */
using System;
using Symenex.IQ.Extensions.IgnoredItem;

namespace Symenex.EditingMistakes.IgnoredAbbreviationsWithPunctuation
{
	public class IgnoredAbbreviationWithPunctuation: IgnoredItem
	{
		public AbbreviationWithPunctuation AbbreviationWithPunctuation { get; set; }
		public IgnoredAbbreviationWithPunctuation(Guid id, AbbreviationWithPunctuation abbreviationWithPunctuation, string paragraphId, DateTime dateWhenItemWasIgnored, string userWhoIgnoredItem)
			: base(id, paragraphId, dateWhenItemWasIgnored, userWhoIgnoredItem)
		{
			this.AbbreviationWithPunctuation = abbreviationWithPunctuation;
		}

		public IgnoredAbbreviationWithPunctuation(Guid id) : base(id) { }
	}
}
