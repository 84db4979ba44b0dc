/*
 * Maps rows of the events table, keyed by the integer id column, with a key string capped at 255
 * characters and a creation time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Foundation.Vpn.VelbeLor.Database
{
    [Table("events")]
    public class Event
    {
        [Column("id")]
        [Key]
        public int Id { get; set; }

        [Column("key")]
        [StringLength(255)]
        public String Key { get; set; }

        [Column("created")]
        public DateTime Created { get; set; }

    }
}
