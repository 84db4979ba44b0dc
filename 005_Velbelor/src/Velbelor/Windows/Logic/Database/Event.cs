/*
 * Entity for the events table: an integer key, a string key of at most 255 characters, and a
 * creation time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Velbelor.Windows.Logic.Database
{
    [Table("events")]
    public class Event
    {
        [Column("id")]
        [Key]
        public int Id { get; set; }
        [StringLength(255)]
        [Column("key")]
        public string Key { get; set; }
        [Column("created")]
        public DateTime Created { get; set; }
    }
}
