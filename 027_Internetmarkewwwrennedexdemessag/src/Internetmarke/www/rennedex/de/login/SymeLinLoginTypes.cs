// Generated types of the login service that the client code names but that were missing; no job
// reads their members, so they are kept without them.
namespace Internetmarke.www.rennedex.de.login {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://bo.symelin.de/")]
    public abstract class BuisinessObject { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://bo.symelin.de/")]
    public abstract class abstractCollection : BuisinessObject { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://bo.symelin.de/")]
    public class Promotion : BuisinessObject { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ReqLogout : request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ResLogout : response { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ReqResetPassword : request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ResResetPassword : response { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqLogin { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqLoginResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqLogout { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqLogoutResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadPromotions { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadPromotionsResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqResetPassword { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqResetPasswordResponse { }
}
