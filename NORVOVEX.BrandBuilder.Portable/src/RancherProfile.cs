namespace NORVOVEX.BrandBuilder.Portable
{
	/// <summary>
	/// A class that represents a rancher profile
	/// </summary>
    public class RancherProfile
    {

		/// <summary>
		/// Gets or sets the producer identifier.
		/// </summary>
		/// <value>The producer identifier.</value>
		public int ProducerId { get; set; }

		/// <summary>
		/// Gets or sets the name of the producer.
		/// </summary>
		/// <value>The name of the producer.</value>
		public string ProducerName{get;set;}

		/// <summary>
		/// Gets or sets the name of the ranch.
		/// </summary>
		/// <value>The name of the ranch.</value>
		public string RanchName{get;set;}

		/// <summary>
		/// Gets or sets the producer city.
		/// </summary>
		/// <value>The producer city.</value>
		public string ProducerCity{get;set;}

		/// <summary>
		/// Gets or sets the producer state.
		/// </summary>
		/// <value>The producer state.</value>
		public string ProducerState{get;set;}

		/// <summary>
		/// Gets or sets the region code.
		/// </summary>
		/// <value>The region code.</value>
		public int regionCode{get;set;}

		/// <summary>
		/// Gets or sets the directory.
		/// </summary>
		/// <value>The directory.</value>
		public string Directory{get;set;}

		/// <summary>
		/// Gets or sets the thumb location.
		/// </summary>
		/// <value>The thumb location.</value>
		public string ThumbLocation{get;set;}

		/// <summary>
		/// Gets or sets the PDF location.
		/// </summary>
		/// <value>The PDF location.</value>
		public string pdfLocation{get;set;}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="NORVOVEX.BrandBuilder.Portable.RancherProfile"/> is active.
		/// </summary>
		/// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
		public bool Active{get;set;}

		/// <summary>
		/// Gets or sets the link to the producer's video.
		/// </summary>
		/// <value>The link to the producer's video.</value>
		public string VideoLink{get;set;}
    }
}
