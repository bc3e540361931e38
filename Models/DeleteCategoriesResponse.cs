/*
 * Delete result: a nullable Status, which may be unset, and a response message.
 */
using System;

namespace Models
{
    public class DeleteCategoriesResponse
    {
        public Nullable<bool> Status { get; set; }
        public string ResponseMessage { get; set; }
    }
}
