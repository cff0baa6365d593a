/*
 * Holds one achievement's state as plain data: an id, completed and hidden flags, and a completion
 * percentage, with ToString joining all four for logging. Only Completed can be changed after
 * construction.
 */
using UnityEngine;


public class GooglePlayAchievement
{
		private string id;
		private bool completed;
		private bool hidden;
		private double percentCompleted;
    
		/// <summary>
		/// Leaves every field at its default: null id, both flags false, percentage 0.
		/// </summary>
		public GooglePlayAchievement ()
		{
                
		}
    
		/// <summary>
		/// Percentage stays 0 here; use the four-argument overload to set it.
		/// </summary>
		public GooglePlayAchievement(string id, bool completed, bool hidden) {
				this.id = id;
				this.completed = completed;
				this.hidden = hidden;
		}
    
		public GooglePlayAchievement(string id, bool completed, bool hidden, double percentCompleted) {
				this.id = id;
				this.completed = completed;
				this.hidden = hidden;
				this.percentCompleted = percentCompleted;
		}
    
		public bool Completed
		{
				get {
						return this.completed;
				}
				set {
						this.completed = value;
				}
		}
    
		public bool Hidden
		{
				get {
						return this.hidden;
				}
		}
    
		public string Id
		{
				get {
						return this.id;
				}
				private set {
						this.id = value;
				}
		}
    
		public double PercentCompleted
		{
				get {
						return this.percentCompleted;
				}
				private set {
						this.percentCompleted = value;
				}
		}
    
		public override string ToString()
		{
				return "Achievement ID: " + this.id + " Completed: " + this.completed + " Hidden: " + this.hidden + " Percentage Complete: " + this.percentCompleted;
		}
}
