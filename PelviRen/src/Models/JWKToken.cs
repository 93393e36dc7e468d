/*
 * Wraps a list of JSON Web Keys in one Keys property.
 */
using Microsoft.IdentityModel.Tokens;
using System.Collections.Generic;

namespace PelviRen.Models
{
    public class JWKToken
    {
        public List<JsonWebKey> Keys { get; set; }
    }
}
