/*
 * Issuers pair badge ids with user emails. The list starts empty, and Empty is one static instance
 * shared by all readers.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrisaRix.Portal.Shared.Responses.BadgesController;

public class ResponseOfGetIssuers
{
    public IEnumerable<Issuer> Issuers { get; set; } = Enumerable.Empty<Issuer>();

    public static readonly ResponseOfGetIssuers Empty = new ResponseOfGetIssuers();

    public class Issuer
    {
        public string BadgeId { get; set; }
        public string UserEmail { get; set; }
    }
}
