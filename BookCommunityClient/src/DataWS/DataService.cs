/*
 * Calls a SOAP data service over HTTP, sending and receiving the data set types named in each
 * signature. DataService offers each remote operation in two forms: a blocking method built on
 * Invoke, and a Begin/End pair for the asynchronous pattern. All of them share the Url set in the
 * constructor and one request namespace. Every operation takes a ticket string first, followed by
 * its own arguments. GetBookCurrentShareInfo, GetMyHomeInfo and GetNewBooks reply with a plain
 * System.Data.DataSet; the other operations reply with the specific types in their signatures.
 */
namespace BookCommunityClient.DataWS {
    using System;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="DataServiceSoap", Namespace="http://www.BookCommunity.org")]
    public class DataService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public DataService() {
            // Default endpoint for every call on this instance. Url is a public property, so
            // assigning it before a call sends that call and later ones to another server.
            this.Url = "http://localhost/BookCommunityService/DataService.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/UpdateBookInfo", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataSetBook UpdateBookInfo(string ticket, DataSetBook dsBook) {
            // Sends the ticket and the whole dsBook in one request. The name string must match
            // this method's name, because Invoke looks up the SOAP metadata by it. The array order
            // must follow the parameter list.
            object[] results = this.Invoke("UpdateBookInfo", new object[] {
                        ticket,
                        dsBook});
            // The returned DataSetBook is read from the response and is separate from the dsBook
            // argument. A caller who wants the server's version must keep this return value.
            return ((DataSetBook)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateBookInfo(string ticket, DataSetBook dsBook, System.AsyncCallback callback, object asyncState) {
            // Queues the same request without blocking. The callback fires on completion, and
            // asyncState rides along in the returned IAsyncResult.
            return this.BeginInvoke("UpdateBookInfo", new object[] {
                        ticket,
                        dsBook}, callback, asyncState);
        }
        
        /// <remarks/>
        public DataSetBook EndUpdateBookInfo(System.IAsyncResult asyncResult) {
            // EndInvoke blocks until the reply has arrived and rethrows any SoapException or
            // WebException from the exchange. Faults on the asynchronous path therefore surface
            // here.
            object[] results = this.EndInvoke(asyncResult);
            return ((DataSetBook)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/UpdateMessageInfo", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataSetMessage UpdateMessageInfo(string ticket, DataSetMessage dsMessage) {
            // Same shape as UpdateBookInfo: the ticket plus the whole dsMessage go out in one
            // request.
            object[] results = this.Invoke("UpdateMessageInfo", new object[] {
                        ticket,
                        dsMessage});
            // Index 0 is the operation's return value. Invoke places any out parameters after it,
            // and this operation has none.
            return ((DataSetMessage)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateMessageInfo(string ticket, DataSetMessage dsMessage, System.AsyncCallback callback, object asyncState) {
            // Pair this IAsyncResult only with EndUpdateMessageInfo. Another End method would cast
            // the DataSetMessage reply to a different type.
            return this.BeginInvoke("UpdateMessageInfo", new object[] {
                        ticket,
                        dsMessage}, callback, asyncState);
        }
        
        /// <remarks/>
        public DataSetMessage EndUpdateMessageInfo(System.IAsyncResult asyncResult) {
            // Blocks if the call has not finished yet, then unwraps the same reply slot the
            // synchronous method reads.
            object[] results = this.EndInvoke(asyncResult);
            return ((DataSetMessage)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/UpdateOnlineInfo", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataSetOnlineInfo UpdateOnlineInfo(string ticket, DataSetOnlineInfo dsOnlineInfo) {
            // Sends the ticket and dsOnlineInfo, and gets back an object of the same type,
            // following the pattern of the other Update operations.
            object[] results = this.Invoke("UpdateOnlineInfo", new object[] {
                        ticket,
                        dsOnlineInfo});
            // Keep this return value if the server's version is needed; the dsOnlineInfo passed in
            // is not replaced by it.
            return ((DataSetOnlineInfo)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateOnlineInfo(string ticket, DataSetOnlineInfo dsOnlineInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateOnlineInfo", new object[] {
                        ticket,
                        dsOnlineInfo}, callback, asyncState);
        }
        
        /// <remarks/>
        public DataSetOnlineInfo EndUpdateOnlineInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DataSetOnlineInfo)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/UpdateShareInfo", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataSetShareInfo UpdateShareInfo(string ticket, DataSetShareInfo dsShareInfo) {
            // Ticket plus the whole dsShareInfo go out together. The reply is a fresh
            // DataSetShareInfo read from the response.
            object[] results = this.Invoke("UpdateShareInfo", new object[] {
                        ticket,
                        dsShareInfo});
            return ((DataSetShareInfo)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateShareInfo(string ticket, DataSetShareInfo dsShareInfo, System.AsyncCallback callback, object asyncState) {
            // The asynchronous form of UpdateShareInfo. Its IAsyncResult belongs with
            // EndUpdateShareInfo only.
            return this.BeginInvoke("UpdateShareInfo", new object[] {
                        ticket,
                        dsShareInfo}, callback, asyncState);
        }
        
        /// <remarks/>
        public DataSetShareInfo EndUpdateShareInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DataSetShareInfo)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/UpdateUserInfo", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataSetUserInfo UpdateUserInfo(string ticket, DataSetUserInfo dsUserInfo) {
            // Ticket plus the whole dsUserInfo go out together. DataSetUserInfo is also the reply
            // type of Search and GetUserDetailInfo.
            object[] results = this.Invoke("UpdateUserInfo", new object[] {
                        ticket,
                        dsUserInfo});
            return ((DataSetUserInfo)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateUserInfo(string ticket, DataSetUserInfo dsUserInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateUserInfo", new object[] {
                        ticket,
                        dsUserInfo}, callback, asyncState);
        }
        
        /// <remarks/>
        public DataSetUserInfo EndUpdateUserInfo(System.IAsyncResult asyncResult) {
            // EndInvoke rethrows any fault from the exchange, so errors from BeginUpdateUserInfo
            // appear here rather than in the callback.
            object[] results = this.EndInvoke(asyncResult);
            return ((DataSetUserInfo)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/GetMyMessages", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataSetMessage GetMyMessages(string ticket) {
            // Only the ticket is sent, so the request carries nothing else that could narrow the
            // reply.
            object[] results = this.Invoke("GetMyMessages", new object[] {
                        ticket});
            return ((DataSetMessage)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetMyMessages(string ticket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetMyMessages", new object[] {
                        ticket}, callback, asyncState);
        }
        
        /// <remarks/>
        public DataSetMessage EndGetMyMessages(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DataSetMessage)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/GetMyNewMessages", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataSetMessage GetMyNewMessages(string ticket) {
            // Same signature and reply type as GetMyMessages and GetMyNewMessagesWithUsername;
            // only the operation name and SOAP action differ. A wrong name string here still
            // compiles but calls a different server operation.
            object[] results = this.Invoke("GetMyNewMessages", new object[] {
                        ticket});
            return ((DataSetMessage)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetMyNewMessages(string ticket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetMyNewMessages", new object[] {
                        ticket}, callback, asyncState);
        }
        
        /// <remarks/>
        public DataSetMessage EndGetMyNewMessages(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DataSetMessage)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/GetMyNewMessagesWithUsername", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataSetMessage GetMyNewMessagesWithUsername(string ticket) {
            // Also sends only the ticket. It is told apart from GetMyNewMessages solely by this
            // name string and its SOAP action.
            object[] results = this.Invoke("GetMyNewMessagesWithUsername", new object[] {
                        ticket});
            return ((DataSetMessage)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetMyNewMessagesWithUsername(string ticket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetMyNewMessagesWithUsername", new object[] {
                        ticket}, callback, asyncState);
        }
        
        /// <remarks/>
        public DataSetMessage EndGetMyNewMessagesWithUsername(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DataSetMessage)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/Search", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataSetUserInfo Search(string ticket, string searchValue) {
            // Sends the ticket and one free-text searchValue and gets back a DataSetUserInfo
            // rather than a message or book type.
            object[] results = this.Invoke("Search", new object[] {
                        ticket,
                        searchValue});
            return ((DataSetUserInfo)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSearch(string ticket, string searchValue, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Search", new object[] {
                        ticket,
                        searchValue}, callback, asyncState);
        }
        
        /// <remarks/>
        public DataSetUserInfo EndSearch(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DataSetUserInfo)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/GetUserDetailInfo", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataSetUserInfo GetUserDetailInfo(string ticket, int id) {
            // The id travels as an int here. GetHisBooks takes its id as a string, so an int id
            // must be converted before it is passed there.
            object[] results = this.Invoke("GetUserDetailInfo", new object[] {
                        ticket,
                        id});
            return ((DataSetUserInfo)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetUserDetailInfo(string ticket, int id, System.AsyncCallback callback, object asyncState) {
            // The int id is boxed into the argument array and serialized the same way as in the
            // synchronous call.
            return this.BeginInvoke("GetUserDetailInfo", new object[] {
                        ticket,
                        id}, callback, asyncState);
        }
        
        /// <remarks/>
        public DataSetUserInfo EndGetUserDetailInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DataSetUserInfo)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/GetAllBooks", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataSetBook GetAllBooks(string ticket) {
            // Only the ticket goes out. The reply is a single DataSetBook holding whatever the
            // server returns.
            object[] results = this.Invoke("GetAllBooks", new object[] {
                        ticket});
            return ((DataSetBook)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAllBooks(string ticket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllBooks", new object[] {
                        ticket}, callback, asyncState);
        }
        
        /// <remarks/>
        public DataSetBook EndGetAllBooks(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DataSetBook)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/GetHisBooks", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataSetBook GetHisBooks(string ticket, string id) {
            // Both arguments are strings, so swapping ticket and id at a call site compiles but
            // sends each value in the other's element.
            object[] results = this.Invoke("GetHisBooks", new object[] {
                        ticket,
                        id});
            return ((DataSetBook)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetHisBooks(string ticket, string id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetHisBooks", new object[] {
                        ticket,
                        id}, callback, asyncState);
        }
        
        /// <remarks/>
        public DataSetBook EndGetHisBooks(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DataSetBook)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/SearchBooksExactly", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataSetBook SearchBooksExactly(string ticket, string BookNameEng, string BookNameChn, string Author, string Translator, string Press, string ISBN, string Summary) {
            // Eight strings in a row: the array order fixes which request element each value
            // fills. Swapping two arguments at a call site still compiles but searches the wrong
            // fields.
            object[] results = this.Invoke("SearchBooksExactly", new object[] {
                        ticket,
                        BookNameEng,
                        BookNameChn,
                        Author,
                        Translator,
                        Press,
                        ISBN,
                        Summary});
            return ((DataSetBook)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSearchBooksExactly(string ticket, string BookNameEng, string BookNameChn, string Author, string Translator, string Press, string ISBN, string Summary, System.AsyncCallback callback, object asyncState) {
            // Must list the eight values in the same order as the synchronous call above, or the
            // asynchronous form fills different elements.
            return this.BeginInvoke("SearchBooksExactly", new object[] {
                        ticket,
                        BookNameEng,
                        BookNameChn,
                        Author,
                        Translator,
                        Press,
                        ISBN,
                        Summary}, callback, asyncState);
        }
        
        /// <remarks/>
        public DataSetBook EndSearchBooksExactly(System.IAsyncResult asyncResult) {
            // Unwraps a DataSetBook, the same reply type as GetAllBooks, GetHisBooks and
            // SearchBooksFuzzy.
            object[] results = this.EndInvoke(asyncResult);
            return ((DataSetBook)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/SearchBooksFuzzy", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataSetBook SearchBooksFuzzy(string ticket, string keyword) {
            // Sends the ticket and one keyword string, unlike SearchBooksExactly, which sends
            // seven separate field values.
            object[] results = this.Invoke("SearchBooksFuzzy", new object[] {
                        ticket,
                        keyword});
            return ((DataSetBook)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSearchBooksFuzzy(string ticket, string keyword, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SearchBooksFuzzy", new object[] {
                        ticket,
                        keyword}, callback, asyncState);
        }
        
        /// <remarks/>
        public DataSetBook EndSearchBooksFuzzy(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DataSetBook)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/GetOnlineInfos", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataSetOnlineInfo GetOnlineInfos(string ticket, int bookid) {
            // The bookid is an int and goes out as the second element after the ticket.
            object[] results = this.Invoke("GetOnlineInfos", new object[] {
                        ticket,
                        bookid});
            return ((DataSetOnlineInfo)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetOnlineInfos(string ticket, int bookid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetOnlineInfos", new object[] {
                        ticket,
                        bookid}, callback, asyncState);
        }
        
        /// <remarks/>
        public DataSetOnlineInfo EndGetOnlineInfos(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DataSetOnlineInfo)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/GetMyRelatedShareInfo", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataSetShareInfo GetMyRelatedShareInfo(string ticket) {
            // Only the ticket is sent, and the reply is a DataSetShareInfo.
            object[] results = this.Invoke("GetMyRelatedShareInfo", new object[] {
                        ticket});
            return ((DataSetShareInfo)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetMyRelatedShareInfo(string ticket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetMyRelatedShareInfo", new object[] {
                        ticket}, callback, asyncState);
        }
        
        /// <remarks/>
        public DataSetShareInfo EndGetMyRelatedShareInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DataSetShareInfo)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/GetBookCurrentShareInfo", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetBookCurrentShareInfo(string ticket, int bookid) {
            // The reply is an untyped System.Data.DataSet, so callers reach its tables and columns
            // by name, and a wrong name shows up only at run time.
            object[] results = this.Invoke("GetBookCurrentShareInfo", new object[] {
                        ticket,
                        bookid});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetBookCurrentShareInfo(string ticket, int bookid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetBookCurrentShareInfo", new object[] {
                        ticket,
                        bookid}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataSet EndGetBookCurrentShareInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/GetMyHomeInfo", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetMyHomeInfo(string ticket) {
            // Also returns an untyped System.Data.DataSet, so the same by-name access applies to
            // its contents.
            object[] results = this.Invoke("GetMyHomeInfo", new object[] {
                        ticket});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetMyHomeInfo(string ticket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetMyHomeInfo", new object[] {
                        ticket}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataSet EndGetMyHomeInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/GetNewBooks", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetNewBooks(string ticket) {
            // Another untyped DataSet reply, built from nothing but the ticket.
            object[] results = this.Invoke("GetNewBooks", new object[] {
                        ticket});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetNewBooks(string ticket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetNewBooks", new object[] {
                        ticket}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataSet EndGetNewBooks(System.IAsyncResult asyncResult) {
            // Casts to the base DataSet type, so any DataSet the reply deserializes into passes
            // this cast.
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/InsertSingleRequestShareInfo", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataSetShareInfo InsertSingleRequestShareInfo(string ticket, int book, int shareTo, int shareFrom, System.DateTime planBeginDate, System.DateTime planEndDate) {
            // book, shareTo and shareFrom are all int and the two dates are both DateTime, so
            // same-typed arguments swapped at a call site compile silently. The array order here
            // must match the parameter list. Each DateTime is written as an xsd:dateTime value.
            object[] results = this.Invoke("InsertSingleRequestShareInfo", new object[] {
                        ticket,
                        book,
                        shareTo,
                        shareFrom,
                        planBeginDate,
                        planEndDate});
            // The reply is a DataSetShareInfo, the same type that GetMyRelatedShareInfo and
            // UpdateShareInfo use.
            return ((DataSetShareInfo)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginInsertSingleRequestShareInfo(string ticket, int book, int shareTo, int shareFrom, System.DateTime planBeginDate, System.DateTime planEndDate, System.AsyncCallback callback, object asyncState) {
            // Carries the same six values in the same order as the synchronous call, plus the
            // callback and asyncState.
            return this.BeginInvoke("InsertSingleRequestShareInfo", new object[] {
                        ticket,
                        book,
                        shareTo,
                        shareFrom,
                        planBeginDate,
                        planEndDate}, callback, asyncState);
        }
        
        /// <remarks/>
        public DataSetShareInfo EndInsertSingleRequestShareInfo(System.IAsyncResult asyncResult) {
            // Blocks until the reply arrives if needed and rethrows any fault. Call it once with
            // the IAsyncResult from BeginInsertSingleRequestShareInfo.
            object[] results = this.EndInvoke(asyncResult);
            return ((DataSetShareInfo)(results[0]));
        }
    }
}
